/*
 * Builds a level's tower and shifts it opposite to the fall distance the model reports. Level
 * creation stacks columns 1.8 units apart, puts a floor model on each column from the third down,
 * and records each floor's height in model.ruler, highest first, with its FloorAnimator at the
 * matching floorAni index. OnFalling and OnBreakdown, hooked to DataModel delegates in Init, break
 * the floor at the head of the ruler and update the streak, buff and score. Init must run before
 * any event, and a level must exist before a floor can break.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Tower : MonoBehaviour
{
    /// <summary>
    /// Rest pose of the tower; floor i sits at -i * COLUMN_HEIGHT in tower space.
    /// </summary>
    private const float TOWER_X_BOUND = 6.42f;
    private const float TOWER_Y_BOUND = 10.5f;
    private const float TOWER_Z_BOUND = -27f;
    private const float COLUMN_HEIGHT = 1.8f;
    public Transform trans;
    public GameObject columns;
    public GameObject column;
    public GameObject bottom;

    private int floors;
    /// <summary>
    /// floorAni and floorGo keep one entry per floor in creation order, with index 0 being column
    /// 2, so ruler height -i*1.8 maps to index i-2. Broken floors stay in the lists, keeping that
    /// mapping fixed.
    /// </summary>
    private List<FloorAnimator> floorAni = new List<FloorAnimator>();
    private List<GameObject> floorGo = new List<GameObject>();

    private DataModel model;

    private float sumDistance;
    private bool start;

    // Use this for initialization
    private void Start()
    {
        // Each Init call subscribes every handler again.
        Init();
        Reset();
    }

    private void Update()
    {
    }

    private void FixedUpdate()
    {
    }

    public void Init()
    {       
        model = SingleInstance<DataModel>.Instance;
        model.rotateDelegate += OnRotate;
        model.startGameDelegate += OnStartGame;
        model.ballFallingDelegate += OnFalling;
        model.breakdownDelegate += OnBreakdown;
        model.createLevelDelegate += CreateLevel;
    }

    public void Reset()
    {
        start = false;
        trans.localPosition = new Vector3(TOWER_X_BOUND, TOWER_Y_BOUND, TOWER_Z_BOUND);
        trans.localEulerAngles = Vector3.zero;
        trans.localScale = Vector3.one;
    }

    private void OnStartGame(string levelId)
    {
        Reset();
        CreateLevel(levelId);
    }

    private void OnRotate(float rotate)
    {
        // Only the yaw changes, so local translations along y stay vertical.
        trans.localEulerAngles += new Vector3(0, rotate, 0);
    }

    private void OnFalling(float transY, Vector3 distance, bool breakFloor)
    {
        // Subtracting distance in the tower's own axes makes a downward distance raise the tower
        // by the same amount.
        trans.Translate(-distance);

        if (!breakFloor)
        {
            return;
        }

        lock(model.ruler)
        {
            if (model.ruler.Count > 0)
            {
                // Under the buff the ball must be 0.3 further below a floor before it breaks.
                float ballY = model.haveAccelerateBuff ? model.ballY + 0.3f : model.ballY;
                // The ruler head plus the tower's y is the height of the highest unbroken floor.
                // Example: -3.6 with the tower at 10.5 is 6.9, so a ball at 7.74 passes it only
                // once the tower is above 11.34.
                if (ballY < model.ruler.First.Value + trans.localPosition.y)
                {
                    // Height to index: (-i*1.8 - 0.1) / 1.8 truncates toward zero to -i, giving
                    // index i-2; for example, -5.4 becomes -5.5 / 1.8 = -3.06, then -3, then 1.
                    // The 0.1 shift stops a quotient a hair above -i from truncating to -i+1.
                    float value = model.ruler.First.Value - 0.1f;
                    int index = -((int)(value / COLUMN_HEIGHT) + 2);
                    // A null slot, which includes a destroyed component, is skipped and the ruler
                    // entry stays.
                    if (floorAni[index] != null)
                    {
                        // The ball ignores contacts with the floor named here.
                        model.breakFloorName = floorAni[index].name;
                        floorAni[index].PlayAnimator(false);
                        model.ruler.RemoveFirst();

                        // Without the buff the streak grows and the floor scores streak times
                        // level; for example, the third in a row at level 2 scores 6. Under the
                        // buff the multiplier grows instead, and after ACCELERATE_FLOOR floors the
                        // buff ends with breakCount at BREAK_COUNT, so the ball's next contact
                        // breaks its floor.
                        if (!model.haveAccelerateBuff)
                        {
                            model.breakCount++;
                            model.floorScore = model.breakCount * model.currentLevel;
                        }
                        else
                        {
                            model.accelerateNotCollider++;
                            model.floorScore = model.currentLevel * model.accelerateNotCollider;

                            model.accelerateFloor++;
                            if (model.accelerateFloor == Define.ACCELERATE_FLOOR)
                            {
                                model.accelerateNotCollider = 1;
                                model.accelerateFloor = 0;
                                model.haveAccelerateBuff = false;
                                model.breakCount = Define.BREAK_COUNT;
                            }
                        }

                        model.sumScore += model.floorScore;
                        model.falledFloor++;
                        model.scoreDelegate();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Breaks the ruler head when the ball's contact asks for it, mapping height to index as
    /// OnFalling does. It scores the level once, or level times the current multiplier under the
    /// buff, and leaves the streak unchanged.
    /// </summary>
    private void OnBreakdown()
    {
        lock (model.ruler)
        {
            if (model.ruler.Count > 0)
            {
                float value = model.ruler.First.Value - 0.1f;
                int index = -((int)(value / COLUMN_HEIGHT) + 2);
                if (floorAni[index] != null)
                {
                    model.breakFloorName = floorAni[index].name;
                    floorAni[index].PlayAnimator(true);
                    model.ruler.RemoveFirst();

                    model.floorScore = model.currentLevel;
                    model.falledFloor++;

                    if (model.haveAccelerateBuff)
                    {
                        model.floorScore = model.currentLevel * model.accelerateNotCollider;

                        model.accelerateFloor++;
                        if (model.accelerateFloor == Define.ACCELERATE_FLOOR)
                        {
                            model.accelerateNotCollider = 1;
                            model.accelerateFloor = 0;
                            model.haveAccelerateBuff = false;
                            model.breakCount = Define.BREAK_COUNT;
                        }
                    }

                    model.sumScore += model.floorScore;
                    model.scoreDelegate();
                }
            }
        }
    }

    /// <summary>
    /// Builds a fixed level: one floor per specialLevels entry, in order and at its listed angle,
    /// except that the top floor always uses model 101 at angle 0.
    /// </summary>
    private void CreateSpecialLevel(LevelConfig levelConfig)
    {
        Clear();

        List<string> modelIdList = new List<string>();
        List<float> angleList = new List<float>();

        foreach (var special in levelConfig.specialLevels)
        {
            modelIdList.Add(special.modelId);
            angleList.Add(special.angle);
        }

        int productNum = 0;
        System.Random random = new System.Random();

        floors = modelIdList.Count;
        model.levelFloor = floors;
        // The color index is redrawn until it differs from the previous level's, and then it tints
        // the columns, floors, background and bottom.
        int temIndex = random.Next(model.safeColors.Count);
        while (temIndex == model.colorIndex)
        {
            temIndex = random.Next(model.safeColors.Count);
        }
        model.colorIndex = temIndex;

        GameObject go = GameObject.Find("Scene/Background");
        Background back = go.GetComponent<Background>();
        back.Play(temIndex);

        // Names start at 2 here and at 1 in the normal builder.
        model.floorIndex = 1;

        // Columns 0 and 1 stay empty; column i from 2 to floors+1 holds list entry i-2.
        for (int i = 0; i < floors + 2; i++)
        {
            GameObject column = NGUITools.AddChild(columns.gameObject, this.column);
            column.SetActive(true);
            column.transform.localPosition = new Vector3(0, -i * COLUMN_HEIGHT, 0);

            MeshRenderer mr = column.transform.GetChild(0).GetComponent<MeshRenderer>();
            mr.materials[0].color = model.towerColors[temIndex];

            if (i >= 2)
            {
                string temModelId = modelIdList[i - 2];
                if (i == 2)
                {
                    temModelId = "101";
                }

                GameObject go1 = SingleInstance<ResourceManager>.Instance.InstanceObj(temModelId);
                go1.SetActive(true);
                go1.name = (++model.floorIndex).ToString();
                go1.transform.parent = column.transform;
                go1.transform.localPosition = Vector3.zero;
                go1.transform.localEulerAngles = new Vector3(0f, i == 2 ? 0f : angleList[i - 2], 0f);

                // Pickups are capped at itemNumLimit and limited to columns 4 to floors-4. Next(1,
                // 100) yields 1 to 99, so temRate 10 picks about 10 in 99 eligible floors.
                if (productNum < levelConfig.itemNumLimit)
                {
                    if (i > 3 && i < floors - 3)
                    {
                        int productRandom = random.Next(1, 100);
                        if (productRandom <= levelConfig.temRate)
                        {
                            productNum++;
                            int dir = random.Next(360);

                            GameObject productGO = SingleInstance<ResourceManager>.Instance.InstanceObj("daojuluobo");
                            productGO.transform.parent = go1.transform;
                            productGO.name = "luobo";

                            // The pickup sits 0.95 from the floor's axis at height 0.3, with its
                            // degree angle converted to radians; dir 0 gives (0.95, 0.3, 0).
                            float x = 0.95f * Mathf.Cos(dir * Mathf.PI / 180f);
                            float z = 0.95f * Mathf.Sin(dir * Mathf.PI / 180f);
                            productGO.transform.localPosition = new Vector3(x, 0.3f, z);
                        }
                    }
                }

                FloorAnimator fa = go1.GetComponent<FloorAnimator>();
                fa.Init(temIndex);
                floorAni.Add(fa);

                // Both branches append, so the ruler runs from the highest floor (-3.6) downward
                // and its head is always the next floor to break.
                if (model.ruler.Count == 0)
                {
                    model.ruler.AddFirst(-i * COLUMN_HEIGHT);
                }
                else
                {
                    model.ruler.AddLast(-i * COLUMN_HEIGHT);
                }

                floorGo.Add(go1);
            }
            
        }

        // A closing column goes half a column below the last, then the bottom piece; with 10
        // floors they sit at -20.7 and -21.6.
        GameObject last = NGUITools.AddChild(columns.gameObject, this.column);
        last.SetActive(true);
        last.transform.localPosition = new Vector3(0, -((floors + 1) * COLUMN_HEIGHT + 0.9f), 0);

        MeshRenderer lmr = last.transform.GetChild(0).GetComponent<MeshRenderer>();
        lmr.materials[0].color = model.towerColors[temIndex];

        GameObject bom = NGUITools.AddChild(columns.gameObject, bottom);
        bom.SetActive(true);
        bom.transform.localPosition = new Vector3(0, -((floors + 2) * COLUMN_HEIGHT), 0);
        bom.transform.localEulerAngles = Vector3.zero;

        MeshRenderer mrb = bom.GetComponent<MeshRenderer>();
        mrb.materials[0].color = model.safeColors[temIndex];
    }

    private void CreateNormalLevel(LevelConfig levelConfig)
    {
        Clear();

        int productNum = 0;
        System.Random random = new System.Random();

        // Next excludes its upper bound, so maxFloor + 1 makes the range inclusive.
        floors = random.Next(levelConfig.minFloor, levelConfig.maxFloor + 1);
        model.levelFloor = floors;
        
        ModelConfig mc = SingleInstance<ModelXml>.Instance.dicModels[levelConfig.modelListId];
        if (mc == null)
        {
            return;
        }

        int temIndex = random.Next(model.safeColors.Count);
        while (temIndex == model.colorIndex)
        {
            temIndex = random.Next(model.safeColors.Count);
        }
        model.colorIndex = temIndex;

        GameObject go = GameObject.Find("Scene/Background");
        Background back = go.GetComponent<Background>();
        back.Play(temIndex);

        model.floorIndex = 0;
        string lastTemModelId = string.Empty;
        for (int i = 0; i < floors + 2; i++)
        {
            GameObject column = NGUITools.AddChild(columns.gameObject, this.column);
            column.SetActive(true);
            column.transform.localPosition = new Vector3(0, -i * COLUMN_HEIGHT, 0);

            MeshRenderer mr = column.transform.GetChild(0).GetComponent<MeshRenderer>();
            mr.materials[0].color = model.towerColors[temIndex];

            if (i >= 2)
            {
                // Models are redrawn until they differ from the floor above; since the first floor
                // is 101, the second is never 101.
                string temModelId = mc.modelList[random.Next(mc.count)];
                if (i == 2)
                {
                    temModelId = "101";
                }
                else
                {
                    while (temModelId.Equals(lastTemModelId))
                    {
                        temModelId = mc.modelList[random.Next(mc.count)];
                    }
                    
                }
                lastTemModelId = temModelId;

                GameObject go1 = SingleInstance<ResourceManager>.Instance.InstanceObj(temModelId);
                go1.SetActive(true);
                go1.name = (++model.floorIndex).ToString();
                go1.transform.parent = column.transform;
                go1.transform.localPosition = Vector3.zero;
                go1.transform.localEulerAngles = new Vector3(0f, i == 2 ? 0f : random.Next(360), 0f);

                if (productNum < levelConfig.itemNumLimit)
                {
                    // Normal levels allow pickups on columns 3 to floors-9; 20 floors gives
                    // columns 3 to 11, leaving the lowest ten floors without one.
                    if (i > 2 && i < floors - 8)
                    {
                        int productRandom = random.Next(1, 100);
                        if (productRandom <= levelConfig.temRate)
                        {
                            productNum++;
                            int dir = random.Next(360);

                            GameObject productGO = SingleInstance<ResourceManager>.Instance.InstanceObj("daojuluobo");
                            productGO.transform.parent = go1.transform;
                            productGO.name = "luobo";

                            float x = 0.95f * Mathf.Cos(dir * Mathf.PI / 180f);
                            float z = 0.95f * Mathf.Sin(dir * Mathf.PI / 180f);
                            productGO.transform.localPosition = new Vector3(x, 0.3f, z);
                        }
                    }
                }

                FloorAnimator fa = go1.GetComponent<FloorAnimator>();
                fa.Init(temIndex);
                floorAni.Add(fa);

                if (model.ruler.Count == 0)
                {
                    model.ruler.AddFirst(-i * COLUMN_HEIGHT);
                }
                else
                {
                    model.ruler.AddLast(-i * COLUMN_HEIGHT);
                }

                floorGo.Add(go1);
            }
        }

        GameObject last = NGUITools.AddChild(columns.gameObject, this.column);
        last.SetActive(true);
        last.transform.localPosition = new Vector3(0, -((floors + 1) * COLUMN_HEIGHT + 0.9f), 0);
        MeshRenderer lmr = last.transform.GetChild(0).GetComponent<MeshRenderer>();
        lmr.materials[0].color = model.towerColors[temIndex];
        
        GameObject bom = NGUITools.AddChild(columns.gameObject, bottom);
        bom.SetActive(true);
        bom.transform.localPosition = new Vector3(0, -((floors + 2) * COLUMN_HEIGHT), 0);
        bom.transform.localEulerAngles = Vector3.zero;

        MeshRenderer mrb = bom.GetComponent<MeshRenderer>();
        mrb.materials[0].color = model.safeColors[temIndex];
    }

    /// <summary>
    /// A level is special only when it is not random and a configId is given; every other level
    /// gets random floors.
    /// </summary>
    private void CreateLevel(string levelId)
    {
        Clear();

        LevelConfig levelConfig = SingleInstance<LevelXml>.Instance.dicLevels[levelId];
        if (levelConfig == null)
        {
            return;
        }

        if (!levelConfig.isRandom && !string.IsNullOrEmpty(levelConfig.configId))
        {
            CreateSpecialLevel(levelConfig);
        }
        else
        {
            CreateNormalLevel(levelConfig);
        }
    }

    /// <summary>
    /// Ruler and lists are emptied together so heights and indices stay aligned, and every child of
    /// columns, bottom included, is removed.
    /// </summary>
    private void Clear()
    {
        floorGo.Clear();
        floorAni.Clear();
        model.ruler.Clear();
        NGUITools.DestroyChildren(columns.transform);
    }
}

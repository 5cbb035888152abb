/*
 * Rocks its object back and forth about the Y axis, turning 0.8 degrees per frame and reversing at
 * about 60 degrees and at 0. It stops while the game is over.
 */
using UnityEngine;

public class SelfRotation : MonoBehaviour
{
    private float currentRotationAngel = 0f;
    public float maxRotationAngel = 60f;
    private float rotationSpeed = 0.8f;
    private float direction = 1f;

    void Start()
    {
    }

    void Update()
    {
        if (SingleInstance<DataModel>.Instance.gameover)
        {
            return;
        }

        // At 0.8 degrees per frame, one sweep from 0 to 60 takes about 75 frames.
        if (this.currentRotationAngel >= this.maxRotationAngel && this.direction == 1f)
        {
            this.direction = -1f;
        }
        else if (this.currentRotationAngel <= 0f && this.direction == -1f)
        {
            this.direction = 1f;
        }

        this.gameObject.transform.Rotate(new Vector3(0, this.rotationSpeed * this.direction, 0));
        this.currentRotationAngel += this.rotationSpeed * this.direction;
    }
}

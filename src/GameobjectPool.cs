/*
 * Abstract base for pooled scene objects; subclasses implement Do and Recycle.
 */
using UnityEngine;

/// <summary>
/// 游戏对象预设物
/// </summary>
public abstract class GameobjectPool : MonoBehaviour{

	public bool recycle = false;


	public abstract void Do();

	public abstract void Recycle();
}

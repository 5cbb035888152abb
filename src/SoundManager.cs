/*
 * Declares a singleton whose Init method is empty and does nothing.
 */
using UnityEngine;

public class SoundManager : SingleInstance<SoundManager>
{
    public void Init()
    {

    }
}

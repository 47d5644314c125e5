using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Audio clips by name, as the inspector lists them (TicketAudioManager, OceanTreasure.AudioStocker).</summary>
[Serializable]
public class AudioClipDictionary : Dictionary<string, AudioClip>
{
}

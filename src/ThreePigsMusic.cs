/// <summary>
/// Three Pigs fever: the sounds of its AudioManager list, by index (the music of each fever stage,
/// then the reel's spin sound).
/// </summary>
public enum MusicType
{
    Normal,
    Free,
    Wild4One,
    Wild3
}

public enum Wheel_Spin_Aduio
{
    Boing = 4
}

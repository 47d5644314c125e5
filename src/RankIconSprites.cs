/*
 * Serializable holder for three sprite-name strings, numbered one to three, each starting empty.
 */
using UnityEngine;

[System.Serializable]
public class RankIconSprites
{
	public string spriteNameNo1;
    public string spriteNameNo2;
    public string spriteNameNo3;

	public RankIconSprites()
	{
		spriteNameNo1 = spriteNameNo2 = spriteNameNo3 = "";
	}
}

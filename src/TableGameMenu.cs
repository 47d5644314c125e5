using UnityEngine;

public class TableGameMenu : MonoSingleton<TableGameMenu>
{
}

using UnityEngine;

public class SymbolLabel : MonoBehaviour
{
}

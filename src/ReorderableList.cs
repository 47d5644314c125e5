using System;
using System.Collections.Generic;

/// <summary>A list the inspector shows with reordering handles; at run time a plain list.</summary>
[Serializable]
public class ReorderableList<T> : List<T>
{
}

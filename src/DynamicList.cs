using System.Collections.Generic;

/// <summary>
/// A growable list (Add, Remove, Find, Clear, Count, ToArray, indexer): the framework's List.
/// </summary>
public class DynamicList<T> : List<T>
{
}

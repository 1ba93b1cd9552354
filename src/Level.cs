using UnityEngine;

//Niveau de détails
public enum Level
{
    /// <summary>
    /// All is the first member, so it is the default value.
    /// </summary>
    All,
    Space,
    Subspace
}

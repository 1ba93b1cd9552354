using UnityEngine;

//Type de controller (contrôle de la vue)
public enum ControllerType
{
    /// <summary>
    /// Null is the first member, so it is the default value.
    /// </summary>
    Null,
    Mouse,
    Touch
};

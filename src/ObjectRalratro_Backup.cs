/*
 * Declares an empty subclass of ObjectBase that adds no members or behaviour.
 */
using UnityEngine;

public class ObjectRalratro_Backup : ObjectBase
{
    
}

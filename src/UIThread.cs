/*
 * Declares an empty UIThread class with no members.
 */
using UnityEngine;

public class UIThread
{    
}

/*
 * Lets a toolbar item produce its Unity object on demand.
 */
using UnityEngine;

public interface IToolbarItemLoadable
{
    UnityEngine.Object Load();
}

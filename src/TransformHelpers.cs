/*
 * Extension methods that walk a Transform's descendants depth-first, by name or into a flat list,
 * never testing the starting Transform itself.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TransformHelpers
{
    public static Transform FindNest(this Transform self, string name)
    {
        int count = self.childCount;
        for(int i = 0; i < count; ++i)
        {
            Transform child = self.GetChild(i);
            // Each child is tested before its subtree, so a match deep under an earlier child wins
            // over a later sibling.
            if(child.name == name)
            {
                return child;
            }
            Transform f = FindNest(child, name);
            if(f != null)
            {
                return f;
            }
        }
        return null;
    }

    public static List<Transform> NestChildren( this Transform self, List<Transform> existing )
    {
        if ( existing == null )
        {
            existing = new List<Transform>();
        }

        int count = self.childCount;
        for ( int i = 0; i < count; ++i )
        {
            Transform child = self.GetChild( i );
            // Appends in pre-order; a passed-in list keeps its items, so reusing it adds
            // duplicates.
            existing.Add( child );
            NestChildren( child, existing );
        }
        return existing;
    }
    public static T FindCompOn<T>( this Transform self, string name )
    {
        Transform trans = FindNest( self, name );
        // No match gives default(T), null for reference types.
        if ( trans == null ) return default(T);
        return trans.GetComponent<T>();
    }
}

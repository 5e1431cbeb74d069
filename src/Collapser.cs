/*
 * Closes a vertical gap among a parent's children. Children past cutoff in direction yDir are
 * moved back so that the nearest of them sits gap beyond the farthest child at or before cutoff,
 * and never before cutoff itself. Multiplying by yDir lets the same comparisons work in either
 * direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Collapser {

    public static void Collapse( GameObject parent, int yDir, float gap, float cutoff )
    {
        float minY = 1000;
        cutoff *= yDir;
        gap *= yDir;
        float newCutoff = cutoff;
        List<Transform> node = new List<Transform>();
        foreach ( Transform child in parent.transform )
        {
            if ( child.position.y*yDir <= cutoff )
            {
                if ( ( child.position.y + gap ) * yDir > newCutoff )
                {
                    newCutoff = ( child.position.y + gap ) * yDir;
                }
            }
        }
        foreach ( Transform child in parent.transform )
        {
            if ( child.position.y * yDir > cutoff )
            {
                node.Add( child );
                if ( child.position.y * yDir < minY )
                {
                    minY = child.position.y * yDir;
                }
            }
        }
        // Example with yDir 1, cutoff 2 and gap 1: children at 0, 1.5 and 5 give newCutoff 2.5 and
        // minY 5, so diff is -2.5 and the child at 5 moves to 2.5.
        float diff = ( newCutoff - minY ) * yDir;
        foreach ( Transform child in node )
        {
            child.Translate( 0, diff, 0, Space.World );
        }
    }
}

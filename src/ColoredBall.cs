/*
 * Tints the ball's mesh through its renderer's material color.
 */
using UnityEngine;

public class ColoredBall : MonoBehaviour {

    [SerializeField]
    MeshRenderer renderer;

    public void SetColor(Color color)
    {
        renderer.material.color = color;
    }
}

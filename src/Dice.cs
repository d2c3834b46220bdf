/*
 * Tracks one die's state: each frame it reads which face points up from the die's orientation, and
 * while lock mode is on a click toggles whether the die is active. An inactive die is tinted grey.
 * Start caches the original colours of the first child renderer's materials so SetActive can
 * restore them later.
 */
using UnityEngine;

public class Dice : MonoBehaviour
{
    Color[] realColors;
    public int number = 1;
    public bool isActive = true;
    public bool canClick = true;

    int colorCount;
    Color selectedColor = new Color(0.35f, 0.35f, 0.35f);

    void Start()
    {
        // Only the first MeshRenderer found in the children is used, both here and in SetActive.
        colorCount = GetComponentsInChildren<MeshRenderer>()[0].materials.Length;
        realColors = new Color[colorCount];
        for (int i = 0; i < colorCount; i++)
            realColors[i] = GetComponentsInChildren<MeshRenderer>()[0].materials[i].color;
    }

    void OnMouseDown()
    {
        if (STATIC.LOCK_MODE)
            SetActive(!isActive);
    }

    /// <summary>
    /// Checks which local axis points within 60° of world up (dot above 0.5) or down (below -0.5).
    /// It returns 0 when the die rests tilted, for example on an edge.
    /// </summary>
    int CalcSideUp()
    {
        float dot0 = Vector3.Dot(transform.forward, Vector3.up);
        float dot1 = Vector3.Dot(transform.right, Vector3.up);
        float dot2 = Vector3.Dot(transform.up, Vector3.up);
        if (dot0 > 0.5f) { return (2); }
        if (dot0 < -0.5f) { return (5); }
        if (dot1 > 0.5f) { return (1); }
        if (dot1 < -0.5f) { return (6); }
        if (dot2 > 0.5f) { return (3); }
        if (dot2 < -0.5f) { return (4); }
        return (0);
    }

    void Update()
    {
        // This is refreshed every frame, so Game.GetScore always reads the current orientation.
        number = CalcSideUp();
    }

    public void SetActive(bool active)
    {
        isActive = active;
        print(isActive);
        // colorCount is set in Start, so a call before Start finds it at 0 and recolours nothing.
        for (int i = 0; i < colorCount; i++)
        {
            Color color = isActive ? realColors[i] : selectedColor;
            GetComponentsInChildren<MeshRenderer>()[0].materials[i].color = color;
		}
    }
}

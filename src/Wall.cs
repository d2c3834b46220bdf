/*
 * Places one boundary wall, or the floor, to fit the current screen each frame. Screen pixels are
 * converted to world units by dividing by the screen DPI, with 100 used when the DPI is reported
 * as 0. The wall index picks the side.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public  int wall;

    Vector3 newPos;
    int sw, sh;
    float unitsToAdd = 1.5f;
    float scaleDevider = 100.0f;
    float topDevider = 1.0f;

    void Update()
    {
        if (Screen.dpi > 0)
            scaleDevider = Screen.dpi;
        sw = Screen.width;
        sh = Screen.height;
        if (wall >= 0)
        {
            if (wall == 0)
            {
                // For example, a 1080-pixel-wide screen at 400 dpi gives 2.7 + 1.5 = 4.2 units
                // along +x. Walls 1 and 3 mirror walls 0 and 2 to the negative side.
                newPos = new Vector3(sw / scaleDevider + unitsToAdd, 0.0f, 0.0f);
                transform.localScale = new Vector3(1.0f, 22.0f, sh); 
            }
            if (wall == 1)
            { 
                newPos = new Vector3(sw / -scaleDevider - unitsToAdd, 0.0f, 0.0f);
                transform.localScale = new Vector3(1.0f, 22.0f, sh); 
            }
            if (wall == 2)
            { 
                newPos = new Vector3(0.0f, 0.0f, sh / scaleDevider * topDevider + unitsToAdd);
                transform.localScale = new Vector3(sw, 22.0f, 1.0f); 
            }
            if (wall == 3)
            { 
                newPos = new Vector3(0.0f, 0.0f, sh / -scaleDevider * topDevider - unitsToAdd);
                transform.localScale = new Vector3(sw, 22.0f, 1.0f); 
            }
            transform.localPosition = newPos;
        }
        else
            transform.localScale = new Vector3(sw, 1.0f, sh); 
    }
}

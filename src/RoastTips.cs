/*
 * Keeps at most one tip object from objTips visible, hiding the previous tip when a new index is
 * shown.
 */
using UnityEngine;

public class RoastTips : Singleton<RoastTips>
{
    public GameObject[] objTips;
    GameObject objShow;

    public void ShowTips(int index)
    {
        if (objShow != null)
            objShow.SetActive(false);
        // The index must lie within objTips; ForkManager passes 0 or progress - 1.
        objShow = objTips[index];
        objShow.SetActive(true);
    }
    public void CloseTips()
    {
        if (objShow != null)
            objShow.SetActive(false);
    }

}

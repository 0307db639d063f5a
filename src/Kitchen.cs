/*
 * Shows the roast-area object when RoastFood runs, which ForkManager calls once every fork is
 * parked, and hides it in MakeFood.
 */
using UnityEngine;

public class Kitchen : Singleton<Kitchen>
{

    enum KitchenState
    {
        makeFood,roastFood,wait
    }
    public GameObject objMakeFood;
    public GameObject objRoastFood;
    private void Awake()
    {
    }
    public void MakeFood()
    {
        objRoastFood.SetActive(false);
    }
    public void RoastFood()
    {
        objRoastFood.SetActive(true);
    }

}

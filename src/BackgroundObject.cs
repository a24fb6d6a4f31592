/*
 * Destroys the saku and futa pieces for the two unused maze sizes: width 3 keeps index 0, width 4
 * keeps index 1, any other width keeps index 2.
 */
using UnityEngine;

public class BackgroundObject : MonoBehaviour
{
	public GameObject[] saku;
	public GameObject[] futa;

    public void initializeBg(int panelNum)
    {
		if (panelNum == 3)
		{
			Destroy(saku[1]);
			Destroy(saku[2]);
			Destroy(futa[1]);
			Destroy(futa[2]);
		}
		else if (panelNum == 4)
		{
			Destroy(saku[0]);
			Destroy(saku[2]);
			Destroy(futa[0]);
			Destroy(futa[2]);
		}
		else
		{
			Destroy(saku[0]);
			Destroy(saku[1]);
			Destroy(futa[0]);
			Destroy(futa[1]);
		}
    }
} // end class

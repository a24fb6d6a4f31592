using UnityEngine;
using System;
using System.Text;
using System.IO;

public static class Util
{
	public static GameObject getImage(float z,string name)
	{
		GameObject obj = new GameObject();
		obj.transform.position = new Vector3(0f,0f,z);
		obj.transform.localScale = Vector3.zero;
		obj.AddComponent(typeof(GUITexture));
		obj.guiTexture.texture = (Resources.Load(name)) as Texture2D;
		// A zero scale plus an inset at 10000 px keeps the image off screen until it is
		// repositioned.
		obj.guiTexture.pixelInset = new Rect(10000f,10000f,128f,128f);
		return obj;
	}
	
	
	/// <summary>
	/// Example: a width of 320 gives 0.667. Any width of 480 or more gives 1.0.
	/// </summary>
	public static float fixRate()
	{
		if(Screen.width>480)
		{
			return 1.0f;
		}
		return (float)Screen.width/480.0f;
	}
	
	/// <summary>
	/// Weighted pick that returns an index into data. With {1,3}, a roll of 0 gives 0 and a roll
	/// of 1 to 3 gives 1, so a weight of 0 never wins. An empty array returns -1.
	/// </summary>
	public static int dice(int[] data)
	{
		int sum = 0;
		for(int i=0;i<data.Length;i++) 
		{
			sum +=data[i];
		}
		int tmp = (int)((double)UnityEngine.Random.Range(0.0f,1.0f)*sum);
		sum =0;
		int gate = -1;
		for(int i=0;i<data.Length;i++) 
		{
			sum +=data[i];
			if(sum>tmp)
			{
				gate = i;
				break;
			}	
		}
		return gate;
	}
	
	/// <summary>
	/// Frames elapsed at 60 fps; a delta of 1/30 s gives 2.0.
	/// </summary>
	public static float  GetFrameRate(float delta)
	{
		const float FACTOR = 1.0f/60.0f;
		return delta/FACTOR;
	}
	
	public static void logger(string line)
	{
		if(!Property.logging)
		{
			return;
		}

		// Each call opens, appends one UTF-16 line and closes the file.
		Encoding enc=Encoding.GetEncoding("UTF-16");
		StreamWriter sw = new StreamWriter(Property.logfile,true,enc);
		sw.WriteLine(line);
		sw.Close();
	}
	
	public static void setLayerRecursively(GameObject gameObj, int layer) {
		foreach(Transform t in gameObj.GetComponentsInChildren<Transform>()) {
			t.gameObject.layer = layer;
		}
	}
}

/*
 * Groups the wall, mat, chair, lighting and extra sprites of one furniture set so callers can show
 * or hide each piece by type. The set's texture atlas, named by atlasID, is loaded and unloaded
 * through DynamicTextureLoader.
 */
using UnityEngine;
using System;

public class FurnitureSet : MonoBehaviour 
{
	public enum Type
	{
		CHAIR,
		LIGHT,
		MAT,
		WALL,
		EXTRA
	}
	public string atlasID;

	public exSprite wall;
	public exSprite mat;
	public exSprite chair;
	public exSprite lighting;
	public exSprite extra;
	
	public Vector3 malePosition	= new Vector3(-83f, -20f, -118f);
	public Vector3 maleScale	= new Vector3(160f, 160f, 160f);
	
	public Vector3 femalePosition	= new Vector3(83f, -20f, -118f);
	public Vector3 femaleScale	= new Vector3(160f, 160f, 160f);
	
	/// <summary>
	/// Only the chosen sprite's enabled flag changes; its GameObject stays active. A Type value
	/// outside the five listed cases falls to default and changes nothing.
	/// </summary>
	public void SetState(Type type, bool enable)
	{
		switch(type)
		{
		case Type.CHAIR:	chair.enabled	= enable;	break;
		case Type.LIGHT:	lighting.enabled= enable;	break;
		case Type.MAT:		mat.enabled		= enable;	break;
		case Type.WALL:		wall.enabled	= enable;	break;
		case Type.EXTRA:		extra.enabled	= enable;	break;
		default:break;
		}
	}

	public void LoadTexture()
	{
		DynamicTextureLoader.LoadTexture(atlasID);
	}

	public void UnloadTexture()
	{
		DynamicTextureLoader.UnloadTexture(atlasID);
	}

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}

/*
 * Holds inspector references; BackgroundController repositions the house child.
 */
using UnityEngine;

public class BackgroundDetailObject : MonoBehaviour
{
	public GameObject backgroundDetailObject;
	public GameObject house;
} // end class

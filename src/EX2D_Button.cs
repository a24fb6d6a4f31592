/*
 * A clickable button: when InvokeCallBack runs with ButtonEnable set, it may play ClickSoundName,
 * then sends MethodToInvoke to CallBackClass with the button itself as argument, so the receiver
 * can read AliasName or PayloadObject.
 */
using UnityEngine;


public class EX2D_Button : MonoBehaviour
{

	public  GameObject CallBackClass = null;
	public  string     MethodToInvoke = null;
	public	Object   PayloadObject = null;
	public  string      AliasName;

	public	bool		UseClickSound = false;
	public	string		ClickSoundName;
	public	bool		ButtonEnable = true;

	void Start()
	{
	}

	void Update()
	{
	}

	public void InvokeCallBack()
	{
		if(!ButtonEnable) return;
		if(UseClickSound){
			SoundPool.PlaySE(ClickSoundName);
		}

		if( CallBackClass != null && !string.IsNullOrEmpty(MethodToInvoke) ){
			CallBackClass.SendMessage( MethodToInvoke, this, SendMessageOptions.DontRequireReceiver );
		}
	}

}

/*
 * Shared int codes: a plain collected flag, and the three ordered completion steps that
 * CollectionCompleteState moves through.
 */
using UnityEngine;

public class CollectionStateConstant
{
	public const int COLLECTIONSTATE_NONE = 0;
	public const int COLLECTIONSTATE_GET = 1;
	
	public const int COLLECTIONCOMPLETESTATE_NOTCOMPLETED 		= 0;
	public const int COLLECTIONCOMPLETESTATE_COMPLETENOTOPENED = 1;
	public const int COLLECTIONCOMPLETESTATE_COMPLETEOPENED 	= 2;
}

using UnityEngine;

/// <summary>
/// Key controller.
/// </summary>
public class KeyController : EL_Singleton<KeyController>
{
    /// <summary>
    /// The key object prefabs.
    /// </summary>
    public GameObject[] keyObjectPrefabs;

    /// <summary>
    /// The lastly generated key object.
    /// </summary>
    private GameObject lastlyGeneratedKeyObject;

    /// <summary>
    /// Initializes a new instance of the <see cref="KeyController"/> class.
    /// </summary>
    public KeyController()
    {
    }

    /// <summary>
    /// Initialize the specified instance.
    /// </summary>
	protected override void Initialize()
	{
	}

    /// <summary>
    /// Inits the key.
    /// </summary>
    public void initKey()
    {
        // Both counters go back to zero; setupKeyObject picks the next key type from
        // destroyedEnemyNum.
        GameData.collectedKeyNum = 0;
        GameData.destroyedEnemyNum = 0;
    }

    /// <summary>
    /// Generates the init key object.
    /// </summary>
    public void generateInitKeyObject()
    {
        generateKeyInfoAndObject(0);
    }

    /// <summary>
    /// Setups the key object.
    /// </summary>
    public void setupKeyObject()
    {
        // The number of enemies destroyed so far picks the key type, so each successive enemy
        // carries the next type.
        generateKeyInfoAndObject(GameData.destroyedEnemyNum);
    }

    /// <summary>
    /// Generates the key info and object.
    /// </summary>
    /// <param name='keyId'>
    /// Key identifier.
    /// </param>
    private void generateKeyInfoAndObject(int keyId)
    {
        // The prefabs are indexed by key type. Any other id, including 4 or more, gives a clover
        // key.
        switch (keyId)
        {
            case KeyObject.KEYTYPE_SPADE:
                {
                    this.lastlyGeneratedKeyObject = GameObject.Instantiate(keyObjectPrefabs[KeyObject.KEYTYPE_SPADE]) as GameObject;
                    this.lastlyGeneratedKeyObject.GetComponent<KeyObject>().type = KeyObject.KEYTYPE_SPADE;
                }
                break;
            case KeyObject.KEYTYPE_HEART:
                {
                    this.lastlyGeneratedKeyObject = GameObject.Instantiate(keyObjectPrefabs[KeyObject.KEYTYPE_HEART]) as GameObject;
                    this.lastlyGeneratedKeyObject.GetComponent<KeyObject>().type = KeyObject.KEYTYPE_HEART;
                }
                break;
            case KeyObject.KEYTYPE_DIAMOND:
                {
                    this.lastlyGeneratedKeyObject = GameObject.Instantiate(keyObjectPrefabs[KeyObject.KEYTYPE_DIAMOND]) as GameObject;
                    this.lastlyGeneratedKeyObject.GetComponent<KeyObject>().type = KeyObject.KEYTYPE_DIAMOND;
                }
                break;
            default:
                {
                    this.lastlyGeneratedKeyObject = GameObject.Instantiate(keyObjectPrefabs[KeyObject.KEYTYPE_CLOVER]) as GameObject;
                    this.lastlyGeneratedKeyObject.GetComponent<KeyObject>().type = KeyObject.KEYTYPE_CLOVER;
                }
                break;
        }
        // The key stays kinematic and unaffected by gravity while it is carried by an enemy.
        this.lastlyGeneratedKeyObject.rigidbody.isKinematic = true;
        this.lastlyGeneratedKeyObject.rigidbody.useGravity = false;
    }

    /// <summary>
    /// Attaches the key object to the enemy.
    /// </summary>
    /// <param name='enemy'>
    /// EnemyCharacter.
    /// </param>
    public void attachKeyObjectToEnemy(EnemyCharacterWrapper enemy)
    {
        // Assumes a key was generated first; otherwise lastlyGeneratedKeyObject is null here.
        this.lastlyGeneratedKeyObject.transform.parent = enemy.keyPosObject.transform;
        this.lastlyGeneratedKeyObject.transform.localPosition = Vector3.zero;
        enemy.keyObject = this.lastlyGeneratedKeyObject;
        this.lastlyGeneratedKeyObject.GetComponent<KeyObject>().panelId = enemy.panelId;
    }

    /// <summary>
    /// Checks all collected.
    /// </summary>
    /// <returns>
    /// A <see cref="System.Boolean"/>
    /// </returns>
    public bool checkAllCollected()
    {
        // Exact equality: all keys count as collected only when the number collected matches the
        // stage's enemy count.
        if (GameData.collectedKeyNum == GameData.currentStageData.enemyNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Updates the collected key info.
    /// </summary>
    /// <param name='collectedKeyId'>
    /// Collected key identifier.
    /// </param>
	public void updateCollectedKeyInfo(int collectedKeyId)
	{
		// Passes the key type to the main game UI so it can show that key as collected.
		GameMainUiController controller = EL_Singleton<GUIManager>.GetInstance().GameMain.GetComponent<GameMainUiController>();
    	controller.OnKeyGet(collectedKeyId);
	}

}

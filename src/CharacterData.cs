/*
 * Holds one character's serializable record: id, name, stamina, speed with its original value,
 * animal-type code, gender, motion type and the resource names for model, texture and material.
 * Its only behavior beyond constants is building a localization key from the id.
 */
using UnityEngine;

[System.Serializable]
public class CharacterData {
	
	public const string LOCALIZE_NAME_PREFIX = "LOCALIZE_NAME_";
	
	/// <summary>
	/// Animal-type codes compared against animType; MainCharacterController picks clip-name
	/// prefixes and model scale from some of them.
	/// </summary>
	public const string ANIMALTYPE_USI = "T000";
	public const string ANIMALTYPE_TORI = "T001";
	public const string ANIMALTYPE_HEBI = "T002";
	public const string ANIMALTYPE_ZOU = "T003";
	public const string ANIMALTYPE_LION = "T004";
	public const string ANIMALTYPE_WANI = "T005";
	public const string ANIMALTYPE_HUMAN = "T006";
	public const string ANIMALTYPE_ZEBRA = "T007";
	public const string ANIMALTYPE_KIRIN = "T008";
	public const string ANIMALTYPE_NUKO = "T009";
	public const string ANIMALTYPE_INU = "T010";
	public const string ANIMALTYPE_USAGI = "T011";
	public const string ANIMALTYPE_TORA = "T012";
	public const string ANIMALTYPE_PANDA = "T013";
	public const string ANIMALTYPE_KOARA = "T014";
	public const string ANIMALTYPE_TREE = "T015";
	public const string ANIMALTYPE_HANA = "T016";
	public const string ANIMALTYPE_SABO = "T017";
	public const string ANIMALTYPE_KUJIRA = "T018";
	public const string ANIMALTYPE_SAKANA = "T019";
	
	public const string ANIMALTYPE_NAVI = "navi";
	public const string ANIMALTYPE_CHITEI = "chitei";
	
	public string id;
	//characterId
	public string name;
	public int stamina;
	//動かしているうちにガス欠になるパロメーター
	public int staminaOriginal;
	//耐久上限
	public float speed;
	/// <summary>
	/// speed is treated as a travel time and rewritten during play, while speedOriginal stays as
	/// the value the controllers restore it from.
	/// </summary>
	public float speedOriginal;
	public string animType;//アルファベットのTで始まる動物タイプID
	public int gender;//0は男の子、1は女の子
	public string model;//モデルのプレハブ名
	public string texture1;//キャラクター毎のテクスチャ名
	public string material1;//3Dモデルのマテリアル
	public string motionType;
	
	/// <summary>
	/// Plain concatenation, so an id of abc gives LOCALIZE_NAME_abc.
	/// </summary>
	public string getLocalizedNameKey(){
		return LOCALIZE_NAME_PREFIX+id;
	}
}

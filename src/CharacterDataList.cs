/*
 * Singleton catalog over the serialized dataArray. On initialization it maps each id to its array
 * slot and groups entries by animType, so lookups by id or by type need no scan of the array.
 */
using UnityEngine;
using System.Collections;

public class CharacterDataList : EL_Singleton<CharacterDataList> {
	
	private Hashtable idArrayPosHash;
	public CharacterData[] dataArray;
	private Hashtable animTypeDataListHash;
	
	protected override void Initialize(){
		animTypeDataListHash = new Hashtable();
		
		initIdArrayPosHash();
	}
	
	public void initIdArrayPosHash(){
		//2回以上実行しない
		if(idArrayPosHash == null){
			idArrayPosHash = new Hashtable();
			for(int i=0;i<dataArray.Length;i++){
				// Ids must be unique, since Hashtable.Add throws on a repeated key.
				idArrayPosHash.Add(dataArray[i].id, i);
				
				createAnimTypeDataListHash(dataArray[i]);
			}
		}
	}
	
	public Hashtable getIdArrayPosHash(){
		return idArrayPosHash;
	}
	
	public CharacterData getData(string id){
		// The id must be in the catalog; the unboxing cast has no fallback for a missing key.
		int index = (int)idArrayPosHash[id];
		return dataArray[index];
	}
	
	//アニメーションタイプ毎にハッシュを用意しておく
	public void createAnimTypeDataListHash(CharacterData data){
		if(!animTypeDataListHash.Contains(data.animType)){
			ArrayList animTypeDataList = new ArrayList();
			animTypeDataList.Add(data);
			animTypeDataListHash.Add(data.animType, animTypeDataList);
			
		}else{
			((ArrayList)animTypeDataListHash[data.animType]).Add(data);
		}
	}
	
	//animTypeパラメータ内を探し、同じ生き物グループのキャラクターらをリストにして返す
	public ArrayList getCharacterListByAnimType(string animType){
		// Returns null for a type with no entries; otherwise it returns the shared list itself, so
		// changes to it reach later callers.
		return (ArrayList)animTypeDataListHash[animType];
	}
}

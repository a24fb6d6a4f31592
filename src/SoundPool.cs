/*
 * Plays sound prefabs by string ID. One-shot effects and looping effects are looked up in ID maps
 * built from inspector arrays, while background music is loaded from Resources by path. Initialize
 * copies the inspector arrays into static fields and builds the maps and the loop table, so every
 * static method depends on it having run first. Looping effects are tracked per ID in a Hashtable,
 * so each can be started once and later stopped or paused. Only the object from PlayBGM is
 * remembered as the current music.
 */
using UnityEngine;
using System.Collections;

public class SoundPool : EL_ObjectPool<SoundPool>
{
    [System.Serializable]
    public class SoundKeyValuePair : EL_IDMapValue<string>, System.IComparable<SoundKeyValuePair>
    {
        public string ID;
        public GameObject Object;

        public SoundKeyValuePair()
        {
            ID = string.Empty;
            Object = null;
        }

        public string GetID()
        {
            return ID;
        }

        public int CompareTo(SoundKeyValuePair other)
        {
            return ID.CompareTo(other.ID);
        }
    }

    public SoundKeyValuePair[] Sounds;
    public SoundKeyValuePair[] BGMs;
    public SoundKeyValuePair[] LoopSEs;

    /// <summary>
    /// Maps a loop ID to the object spawned for it. Keeping at most one object per ID is what stops
    /// PlayLoopSE from starting a second copy.
    /// </summary>
    private static Hashtable LoopSEHashTable;

    private static SoundKeyValuePair[] sSounds;
    private static EL_IDMap<string, SoundKeyValuePair> sSoundMap;

    private static SoundKeyValuePair[] sLoopSounds;
    private static EL_IDMap<string, SoundKeyValuePair> sLoopSoundMap;

    private static GameObject sCurrentBGM;

    //------ ここから publicメソッド ------//
    public static GameObject PlaySE(string iID)
    {
        // Returns null without spawning anything when effects are turned off in the save data, the
        // ID is unknown, or its entry has no prefab.
        if(GameSaveController.GetUseSE() == false){
            return null;
        }
        if (!sSoundMap.ContainsKey(iID))
        {
            return null;
        }

        if (sSoundMap[iID].Object == null)
        {
            return null;
        }

        return SoundPool.Generate(sSoundMap[iID].Object, Vector3.zero, Quaternion.identity);
    }

    public static void PlayLoopSE(string iID)
    {
        if(GameSaveController.GetUseSE() == false){
            return;
        }
        if (!sLoopSoundMap.ContainsKey(iID))
        {
            return;
        }

        if (sLoopSoundMap[iID].Object == null)
        {
            return;
        }

        // A loop already playing under this ID is left alone, so repeated calls do not stack
        // copies.
        if(LoopSEHashTable.Contains(iID) == false) {
            GameObject sound_game_object = SoundPool.Generate(sLoopSoundMap[iID].Object, Vector3.zero, Quaternion.identity);
            LoopSEHashTable.Add(iID, sound_game_object);
        }
    }

    public static void StopLoopSE(string iID)
    {
        // The Hashtable indexer yields null for a missing key, so stopping an ID that is not
        // playing does nothing.
        if(LoopSEHashTable[iID] != null) {
            GameObject.Destroy((GameObject)LoopSEHashTable[iID]);
            LoopSEHashTable.Remove(iID);
        }
    }

    public static void StopLoopSEAll() {
        int size = LoopSEHashTable.Keys.Count;
        // The keys are copied into an ArrayList first because StopLoopSE removes entries, and
        // changing a Hashtable while enumerating its own Keys throws.
        IEnumerator enum_key = new ArrayList(LoopSEHashTable.Keys).GetEnumerator();

        for(int i = 0; i < size; i++){
            enum_key.MoveNext();
            string key = (string)enum_key.Current;

            SoundPool.StopLoopSE(key);
        }
    }

    public static void PauseLoopSEAll(bool isPause) {

        foreach(string key in LoopSEHashTable.Keys) {
            GameObject sound_object = (GameObject)LoopSEHashTable[key];
            if(isPause) {
                sound_object.GetComponent<AudioSource>().Pause();
            } else {
                sound_object.GetComponent<AudioSource>().Play();
            }
        }
    }

    public static GameObject PlayBGM(string iID)
    {
        if(GameSaveController.GetUseBGM() == false){
            return null;
        }
        // Asking for the music already playing returns the existing object instead of creating
        // another. StopBGM clears the ID, so the same track can be started again.
        if(sCurrentBGMID == iID) {
            return sCurrentBGM;
        }

        sCurrentBGM = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Sounds/" + iID), Vector3.zero, Quaternion.identity) as GameObject;
        sCurrentBGMID = iID;
        return sCurrentBGM;
    }

    public static GameObject PlayBGMFromResource(string iID)
    {
        if(GameSaveController.GetUseBGM() == false){
            return null;
        }

        // Unlike PlayBGM, this result is not stored as the current music, so StopBGM and
        // GetCurrentBGMID ignore it.
        GameObject source = Resources.Load("Prefabs/Sounds/" + iID) as GameObject;

        return SoundPool.Generate(source, Vector3.zero, Quaternion.identity);
    }

    public static void StopBGM() {
        if(sCurrentBGM != null) {
            GameObject.Destroy(sCurrentBGM);
            sCurrentBGM = null;
            sCurrentBGMID = string.Empty;
        }
    }

    private static string sCurrentBGMID = string.Empty;
    public static string GetCurrentBGMID() {
        return sCurrentBGMID;
    }

    protected override void Initialize()
    {
        base.Initialize();

        sSounds = Sounds;
        sSoundMap = new EL_IDMap<string, SoundKeyValuePair>(SoundPool.sSounds, string.Empty);

        sLoopSounds = LoopSEs;
        sLoopSoundMap = new EL_IDMap<string, SoundKeyValuePair>(SoundPool.sLoopSounds, string.Empty);

        LoopSEHashTable = new Hashtable();
        // Disables this component's per-frame callbacks; the static methods keep working.
        enabled = false;
    }
}

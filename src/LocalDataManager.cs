/*
 * Keeps the player's skin id, gold, score, car progress and music flag in fields of a lazily
 * created singleton, and each property setter writes its value through DataUtil under a fixed key.
 * InitLocalData must run before the values are read: it loads every stored value, replaces them
 * with defaults on first run, rebuilds the skin dictionary from a saved JSON array, and then sends
 * INIT_DATA. Skin records are made on demand by getSkinDataById and are only stored when
 * SaveSkinData writes out the whole dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalDataManager{
    private static LocalDataManager _ins;
    public static LocalDataManager instance
    {
        get
        {
            if (_ins == null)
            {
                _ins = new LocalDataManager();
            }
            return _ins;
        }
    }
    /// <summary>
    /// These initial values only hold until InitLocalData overwrites them with the stored ones.
    /// </summary>
    private int _skinId=1;
    private int _gold=100;
    private int _score;
    private int _carProgress;
    private bool _musicEnable=true;
    
    Dictionary<int, SkinData> _skinDir = new Dictionary<int, SkinData>();
    /// <summary>
    /// Returns the cached record, or creates one with only its id set and adds it, so SaveSkinData
    /// will also write records that were only looked up.
    /// </summary>
    public SkinData getSkinDataById(int id)
    {
        SkinData data = null;
        if (_skinDir.ContainsKey(id))
        {
            data = _skinDir[id];
        }
        else
        {
            data = new SkinData();
            data.id = id;
            _skinDir.Add(id, data);
        }
        return data;
    }
    public void SaveSkinData()
    {
        // Copies the records into an array in dictionary order, because they are saved as one JSON
        // array under "SkinData".
        var tmpList = new SkinData[_skinDir.Count];
        int tmpCount = 0;
        foreach (var v in _skinDir.Keys)
        {
            tmpList[tmpCount] = _skinDir[v];
            tmpCount++;
        }
        string skinDataStr = JsonUtil.toJson(tmpList);

        DataUtil.SetString("SkinData", skinDataStr);
    }
    public bool MusicEnable
    {
        get
        {
            return _musicEnable;
        }
        set {
            _musicEnable = value;
            DataUtil.SetBool("MusicEnable", value);
        }
    }
    private bool _isOldUser;
    public int CarProgress
    {
        get
        {
            return _carProgress;
        }
        set {
            _carProgress = value;
            // Only the upper bound is enforced: setting 5 stores 3, while negative values are
            // kept.
            if (_carProgress > 3)
            {
                _carProgress = 3;
            }
            DataUtil.SetInt("CarProgress", _carProgress);
        }
    }
    public int SkinId
    {
        get {
            return _skinId;
        }
        set { 
            _skinId = value;
            DataUtil.SetInt("SkinId", value);
        }
    }
    public int Gold
    {
        get { return _gold; }
        set
        {
            _gold = value;
            DataUtil.SetInt("Gold", value);
            // Every assignment raises GOLD_CHANGE, including the default set on first run.
            EventManager.Send(ListenerType.GOLD_CHANGE);
        }
    }
    public int Score
    {
        get { return _score; }
        set
        {
            _score = value;
            DataUtil.SetInt("Score", value);
        }
    }
    public void InitLocalData()
    {
        _skinId = DataUtil.GetInt("SkinId");
        _gold = DataUtil.GetInt("Gold");
        _score = DataUtil.GetInt("Score");
        _carProgress = DataUtil.GetInt("CarProgress");
        _musicEnable = DataUtil.GetBool("MusicEnable");
        _isOldUser= DataUtil.GetBool("IsOldUser");
        // On first run the stored values are replaced by defaults, which the setters save.
        if (!_isOldUser)
        {
            SkinId = 1;
            Gold = 100;
            CarProgress = 0;
            MusicEnable = true;
            _isOldUser = true;
            DataUtil.SetBool("IsOldUser", true);
            Debug.Log("新用户");
        }
        else {
            Debug.Log("老用户了" + _gold);
        }
        
        string skinDataStr = DataUtil.GetString("SkinData");
        // An empty string means no skins were saved yet.
        if (skinDataStr != "")
        {
            var tmpList = JsonUtil.fromJson<SkinData[]>(skinDataStr);
            foreach (var v in tmpList)
            {
                // Add throws on a repeated id, so the dictionary must not already hold a stored
                // id, for example from an earlier getSkinDataById call or a second InitLocalData.
                _skinDir.Add(v.id, v);
            }
        }
        EventManager.Send(ListenerType.INIT_DATA);
    }
}

//実績のデータ定義。
using UnityEngine;

//ACHIVEMENT_DATAを定義。
using System;

/// <summary>
/// Achivement data.
/// 実績のデータの構造体。
/// </summary>
[Serializable]
public struct ACHIVEMENT_DATA{

    //ユニークなID。
    public ACHIVEMENT_ID id;

    //条件を満たした回数によって条件達成状況が変わるため_1,_2,_3の3つのキーで判定。
    public string achivementKey;
    /// <summary>
    /// The struct only stores data: the three key strings are kept as given, and nothing checks
    /// that they are set or that they differ.
    /// </summary>
    public string achivementKey_1;
    public string achivementKey_2;
}

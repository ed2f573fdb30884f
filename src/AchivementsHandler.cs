/*
 * The achievements tab of the social page (SocialManager.achivementsObject): shown, it lists a row
 * (an AchivementUI from GameObjectPooling) for each achievement, in ToDoHandler's order (the
 * social page sorts them first); hidden, its rows go back to the pool.
 */
using System.Collections.Generic;
using Assets.SimpleLocalization;
using UnityEngine;

public class AchivementsHandler : MonoBehaviour
{
    public Transform contentParent;

    private List<AchivementUI> rows = new List<AchivementUI>();

    void OnEnable()
    {
        List<AchiveMent> achivements = ToDoHandler.getInstance().Achivements;
        for (int i = 0; i < achivements.Count; i++)
        {
            AchiveMent achivement = achivements[i];
            AchivementUI row = Singleton<GameObjectPooling>.Instance.getAchivementObject();
            row.transform.SetParent(contentParent, false);
            row.transform.localScale = Vector3.one;
            row.gameObject.SetActive(true);
            string divider = LocalizationManager.Language.Equals("Hindi") ? UnicodeToKrutidev.changeHindiGlyph("@") : "/";
            row.setData(Util.AppendString(achivement.CurrentCount.ToString(), divider, achivement.Target.ToString()),
                ToDoHandler.getAchivementsTitle(achivement.ID), ToDoHandler.getAchivementsMessege(achivement.ID),
                achivement.XpReward.ToString(), achivement.GemReward.ToString(), achivement.Type, achivement.ItemID,
                achivement.CurrentCount, achivement.Target, achivement.XpReward, achivement.GemReward, achivement, achivement.Claimed);
            rows.Add(row);
        }
    }

    void OnDisable()
    {
        // When the scene goes, the pool and the rows go with it.
        GameObjectPooling pool = Singleton<GameObjectPooling>.Instance;
        for (int i = 0; pool != null && i < rows.Count; i++)
        {
            pool.addBackToAchivemtPool(rows[i]);
        }
        rows.Clear();
    }
}

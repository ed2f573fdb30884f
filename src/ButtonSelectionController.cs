/*
 * Sorts the buttons under a ScrollRect so interactable ones come first, in name order within each
 * group. It reorders their transforms to match, then scrolls horizontally to a chosen button. The
 * three startScrolling overloads differ only in how they pick that button: by a given name, always
 * the first, or by index with an optional reordering that puts interactable Fence buttons first.
 * Each overload replaces m_buttons with the sorted copy, resets the scroll to 0 and starts
 * scrollTopos. That coroutine applies the stored position and may show a hand object for two
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

[RequireComponent(typeof(ScrollRect))]
public class ButtonSelectionController : MonoBehaviour
{
    [SerializeField]
    float m_lerpTime;

    ScrollRect m_scrollRect;

    public Button[] m_buttons;

    int m_index;
    float m_HorixontalPosition;
    bool m_up;
    bool m_down;
    Transform postionofHand;
    GameObject handObject;
    public int M_index
    {
        get
        {
            return m_index;
        }

        set
        {
            m_index = value;
        }
    }
    int maxConttentCount;




    List<Button> buttonList = new List<Button>();
    List<Button> fenceList = new List<Button>();
    /// <summary>
    /// Matches against the sorted m_buttons, so the result is a position in that order; an unknown
    /// name falls back to 0, the start of the list.
    /// </summary>
    public int getDecorativeIndex(string name)
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            if (name.Equals(m_buttons[i].name))
                return i;
        }
        return 0;
    }

    public void startScrolling(string name)
    {
        postionofHand = null;
        handObject = null;
        maxConttentCount = 0;
        bool islastIndex = false;
        int index = -1;
        if (index == -1)
        {
            index = 0;
            islastIndex = true;
        }
        m_scrollRect = GetComponent<ScrollRect>();
        // OrderBy is a stable sort, so the second sort keeps name order within each group; false
        // sorts before true, so interactable buttons lead.
        m_buttons = m_buttons.OrderBy(bt => bt.name).ToArray();
        m_buttons = m_buttons.OrderBy(bt => !bt.interactable).ToArray();
        maxConttentCount = m_buttons.Length;
        int totalbuttons = 0;
        for (int i = 0; i < m_buttons.Length; i++)
        {
            // Sibling order drives the layout, so the visible order matches the sorted array.
            m_buttons[i].transform.SetSiblingIndex(i);
            if (m_buttons[i].gameObject.activeSelf)
                totalbuttons++;
        }
        // Active count minus one is the number of gaps between active buttons, used as the
        // denominator below.
        totalbuttons -= 1;
        M_index = getDecorativeIndex(name);
        // For example, 5 active buttons give 4 gaps, so index 2 maps to 0.5; with one or no active
        // buttons the position is 0 rather than a division by zero.
        m_HorixontalPosition = totalbuttons > 0 ? (float)M_index / totalbuttons : 0f;
        m_scrollRect.horizontalNormalizedPosition = 0f;
        StartCoroutine("scrollTopos");
    }


    public void startScrolling()
    {
        postionofHand = null;
        handObject = null;
        maxConttentCount = 0;
        m_scrollRect = GetComponent<ScrollRect>();
        m_buttons = m_buttons.OrderBy(bt => bt.name).ToArray();
        m_buttons = m_buttons.OrderBy(bt => !bt.interactable).ToArray();
        maxConttentCount = m_buttons.Length;
        int totalbuttons = 0;
        for (int i = 0; i < m_buttons.Length; i++)
        {
            m_buttons[i].transform.SetSiblingIndex(i);
            if (m_buttons[i].gameObject.activeSelf)
                totalbuttons++;
        }
        totalbuttons -= 1;
        M_index = 0;
        m_HorixontalPosition = totalbuttons > 0 ? (float)M_index / totalbuttons : 0f;
        m_scrollRect.horizontalNormalizedPosition = 0f;
        StartCoroutine("scrollTopos");
    }

    public void startScrolling(int index, Transform position, GameObject hand, bool reverse = false)
    {
        maxConttentCount = 0;
        bool islastIndex = false;
        if (index == -1)
        {
            index = 0;
            islastIndex = true;
        }
        m_scrollRect = GetComponent<ScrollRect>();
        postionofHand = position;
        handObject = hand;
        m_buttons = m_buttons.OrderBy(bt => bt.name).ToArray();
        m_buttons = m_buttons.OrderBy(bt => !bt.interactable).ToArray();
        // Interactable buttons whose name contains Fence go to the front, with all other buttons
        // following in their sorted order.
        if (reverse)
        {
            fenceList.Clear();
            buttonList.Clear();
            for (int i = 0; i < m_buttons.Length; i++)
            {
                if (m_buttons[i].name.Contains("Fence") && m_buttons[i].interactable)
                    fenceList.Add(m_buttons[i]);
                else
                    buttonList.Add(m_buttons[i]);
            }
            fenceList.AddRange(buttonList);
            m_buttons = fenceList.ToArray();
        }
        int totalbuttons = 0;
        for (int i = 0; i < m_buttons.Length; i++)
        {
            m_buttons[i].transform.SetSiblingIndex(i);
            if (m_buttons[i].gameObject.activeSelf)
                totalbuttons++;
        }
        M_index = m_buttons[index].transform.GetSiblingIndex();
        M_index = 0;
        if (reverse)
            M_index = getDecorativeIndex(this.name);
        // Here the denominator is the full active count plus 0.5, so 4 active buttons and index 2
        // give 2 / 4.5 ≈ 0.444.
        m_HorixontalPosition = M_index / (float)(totalbuttons + 0.5f);
        m_scrollRect.horizontalNormalizedPosition = 0f;
        // When -1 was passed, no coroutine starts, so the scroll stays at 0 and no hand is shown.
        if (!islastIndex) StartCoroutine("scrollTopos");
    }


    IEnumerator scrollTopos()
    {
        yield return new WaitForSeconds(0.1f);
        // Replaces the 0 set by the caller once the 0.1 second delay has passed.
        m_scrollRect.horizontalNormalizedPosition = m_HorixontalPosition;
        bool handShown = false;
        if (handObject != null && postionofHand != null)
        {
            // The hand shows when XP.CurrentXP is under 3 or the hand is already active; otherwise
            // it is hidden below.
            if (XP.CurrentXP < 3 || handObject.activeSelf)
            {
                handObject.transform.position = postionofHand.position;
                handObject.SetActive(true);
                Invoke("disablehand", 2);
                handShown = true;
            }
        }
        if (!handShown && handObject != null)
            handObject.SetActive(false);
        yield return null;
    }

    void disablehand()
    {
        // handObject may have been cleared by a later startScrolling call before this delayed call
        // runs.
        if (handObject != null)
            handObject.SetActive(false);
    }
}

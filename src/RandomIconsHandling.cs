/*
 * Fills each child button of button_parent with a different random icon from icon_info and
 * reshuffles them every five seconds while the panel is enabled. Clicking a button opens the link
 * of the icon it currently shows. Awake caches each child's Image and Animation and registers this
 * component with the parent's Icons, which starts and stops the cycle. link_index maps each
 * position to its icon, so clicks and the duplicate check agree.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RandomIconsHandling : MonoBehaviour
{

    public GameObject button_parent;                   //Main Parent, contains the icons

    public IconInfo[] icon_info;

    private Image[] icon_positions;
    private Animation[] anim;
    private int[] link_index;
    private int icons_count;

    void Awake()
    {
        button_parent.transform.GetComponent<Icons>().random_icons = this.GetComponent<RandomIconsHandling>();
        icon_positions = new Image[button_parent.transform.childCount];
        anim = new Animation[icon_positions.Length];
        link_index = new int[icon_positions.Length];
        icons_count = icon_info.Length;
        for (int i = 0; i < icon_positions.Length; i++)
        {
            icon_positions[i] = button_parent.transform.GetChild(i).GetComponent<Image>();
            anim[i] = icon_positions[i].GetComponent<Animation>();
            Button btn = button_parent.transform.GetChild(i).GetComponent<Button>();
            btn.name = i.ToString();
            // Each listener reads its index back from its own button's name through btn, which is
            // a fresh local in every iteration. Capturing the for variable i instead would give
            // every listener the final count.
            btn.onClick.AddListener( () => GameLinks(System.Convert.ToInt32(btn.name)));
        }
    }

    public void StartUpdateIcon()
    {
        if (icon_info.Length > 0)
        {
           UpdateIcons();
        }
    }
    public void StopUpdateIcon()
    {
        StopAllCoroutines();
    }


    IEnumerator waitForUpdate()
    {
        yield return new WaitForSeconds(5f);
        UpdateIcons();
    }
    public void UpdateIcons()
    {
        for (int i = 0; i < icon_positions.Length; i++)
        {
            link_index[i] = -1;
            icon_positions[i].sprite = null;
            anim[i].Stop();
        }
        link_index[0] = -1;
        for (int i = 0; i < icon_positions.Length; i++)
        {
            link_index[i] = DuplicationCheck(i);
            icon_positions[i].sprite = icon_info[link_index[i]].icon;
            anim[i].Play();
        }
        // Each pass schedules the next one through waitForUpdate, so the cycle repeats every 5
        // seconds until StopAllCoroutines cancels the pending wait.
        StartCoroutine(waitForUpdate());
    }
    // Picks a random icon index that no earlier position uses yet.
    public int DuplicationCheck( int index)
    {
        bool requested = true;
        int random_index = 0;
        if (index == 0)
        {
            random_index = Random.Range(0, icons_count);
        }
        while (requested && (index > 0))
        {
            random_index = Random.Range(0, icons_count);
            int i = index - 1;
            // A match sets i to -1 and the loop's decrement then leaves it at -2, so the draw is
            // retried. A full scan with no match ends at exactly -1, which accepts the index.
            for (; i >= 0; i--)
            {
                if (random_index == link_index[i])
                {
                    //Request a number again.
                    i = -1;
                }
            }
            if (i == -1)
            {
                requested = false;
            }
        }
        return random_index;
    }
    public void GameLinks(int index)
    {
        int value = link_index[index];
        Application.OpenURL(icon_info[value].link);
    }
}
[System.Serializable]
public class IconInfo
{
    public Sprite icon;
    public string link;
}

/*
 * Drives a language picker panel that keeps a pending language name in one field and uses eight
 * tick images to mark the chosen entry. The choice reaches the localization system only when the
 * panel is confirmed. On enable, the field is seeded from the localization manager's current
 * language and the ticks are synced. Button handlers then change the pending value and resync the
 * ticks. Confirming, directly or through the back action, pushes the value to the localizer,
 * refreshes a map-scene UI when on that scene, and closes the panel in a way that depends on the
 * scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/*******************************************************************************
 * Handling of language Selection.
 *******************************************************************************/

public class LanguageSelectionHandler : Singleton<LanguageSelectionHandler>
{
    /// <summary>
    /// One tick per language entry. OnEnable and updateUi each end with exactly one of these eight
    /// active, so all eight must be assigned.
    /// </summary>
    public Image EnglishTick;
    public Image GermanyTick;
    public Image RussianTick;
    public Image FrenchTick;
    public Image SpanishTick;
    public Image BhashaTick;
    public Image PortugueseTick;
    public Image HindiTick;

    /// <summary>
    /// Pending language name, which differs from the applied language between a selectLanguage call
    /// and Use. It starts null, but OnEnable overwrites it each time the panel is shown.
    /// </summary>
    private string language = null;

    // Use this for initialization
    void OnEnable()
    {
        // Reseeding here discards any choice that was selected but not confirmed before the panel
        // was last hidden, so reopening shows the language the localization manager reports.
        language = Assets.SimpleLocalization.LocalizationManager.Language;
        // The case labels must equal the localization layer's language strings exactly. A value
        // matching none of them, including null, falls to default and shows the English tick.
        switch (language)
        {
            case "English":
                EnglishTick.gameObject.SetActive( true );
                GermanyTick.gameObject.SetActive( false );
                RussianTick.gameObject.SetActive( false );
                FrenchTick.gameObject.SetActive( false );
                SpanishTick.gameObject.SetActive( false );
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            // Matching is on the literal "Germany", so the entry that selects this language must
            // pass that exact string.
            case "Germany":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(true);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Russian":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(true);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "French":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(true);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Spanish":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(true);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Bhasha":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(true);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Portuguese":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(true);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Hindi":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(true);
                break;
            // Any unmatched language lights the English tick, so the panel never shows zero ticks.
            default:
                EnglishTick.gameObject.SetActive(true);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Applies the same language-to-tick mapping as OnEnable, but reads the field set by
    /// selectLanguage instead of the localization manager. A new language needs a case and a tick
    /// in both switches.
    /// </summary>
    private void updateUi()
    {
        switch (language)
        {
            case "English":
                EnglishTick.gameObject.SetActive(true);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Germany":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(true);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Russian":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(true);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "French":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(true);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Spanish":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(true);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Bhasha":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(true);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Portuguese":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(true);
                HindiTick.gameObject.SetActive(false);
                break;
            case "Hindi":
                EnglishTick.gameObject.SetActive(false);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(true);
                break;
            // Example: selectLanguage("Deutsch") lands here. The English tick shows while the
            // field still holds "Deutsch", and Use passes that unmatched string on unchanged.
            default:
                EnglishTick.gameObject.SetActive(true);
                GermanyTick.gameObject.SetActive(false);
                RussianTick.gameObject.SetActive(false);
                FrenchTick.gameObject.SetActive(false);
                SpanishTick.gameObject.SetActive(false);
                BhashaTick.gameObject.SetActive(false);
                PortugueseTick.gameObject.SetActive(false);
                HindiTick.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Button handler that records the choice and redraws the ticks without applying it; the
    /// localizer is not touched until Use runs. The parameter shadows the field, hence the explicit
    /// this.
    /// </summary>
    public void selectLanguage(string language)
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        this.language = language;
        updateUi();
    }

    /// <summary>
    /// Dismisses the panel without applying anything itself. On the storyboard scene, StoryHandler
    /// is told that the SelectLanguage step is done instead of a page being hidden. In any other
    /// scene, the page is hidden through UIManager.
    /// </summary>
    public void close()
    {
        SoundManager.Play(SOUND.BTN_CLICK);
        if (Util.getCurrentSceneName().Equals(SupermallConstants.StoryBoard_SCENE_NAME))
        {
            StoryHandler.Instance.dialogueCompleted(STORY_STATE.SelectLanguage);
        }
        else
        {
            UIManager.HidePage(UI_PAGES_ID.LanguageSelect);
        }
        
        
    }
    /// <summary>
    /// Commit path. The pending value is applied to the localizer first, so DealSeller's UI refresh
    /// on the map scene runs after the language change. The panel closes last.
    /// </summary>
    public void Use()
    {
        Assets.SimpleLocalization.Localise.Instance.selectLanguage(language);
        if(Util.getCurrentSceneName().Equals(SupermallConstants.MAP_SCENE_NAME))
        {
            DealSeller.Instance.UpdateUI();
        }
        close();
    }

    /// <summary>
    /// Back navigation goes through Use, so it commits the pending choice instead of discarding it.
    /// </summary>
    public void OnBackPressed()
    {
        Use();
    }




}

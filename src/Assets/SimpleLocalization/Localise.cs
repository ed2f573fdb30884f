/*
 * Localise is a singleton that chooses the interface language and matching font for Simple
 * Localization. CustomAwake restores the saved choice and loads the text table, selectLanguage
 * validates, logs, persists and applies a new choice, and both refresh cached text through
 * SupermallConstants.reloadText. The static font getters read the singleton's two Font fields.
 */
using Assets.SimpleLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.SimpleLocalization
{
public class Localise : Singleton<Localise> {

	public Font hindiFont;
	public Font EnglishFont;

	/// <summary>
	/// Only "Hindi" selects the Hindi font; every other language uses EnglishFont.
	/// </summary>
	public static Font getFont()
	{
		switch (LocalizationManager.Language) {
			case "Hindi":
				return Localise.Instance.hindiFont;
			default:
				return Localise.Instance.EnglishFont;

		}
	}
	public static Font getEnglishFont()
	{
		return Localise.Instance.EnglishFont;
	}
	public static Font getHindiFont()
	{
		return Localise.Instance.hindiFont;
	}

	/// <summary>
	/// Must run before localized text is shown. It restores the language saved under "lang"
	/// (defaulting to English), loads the "Localization" table and refreshes cached strings.
	/// </summary>
	public void CustomAwake()
	{
		LocalizationManager.Language = PlayerPrefs.GetString("lang", "English");
		LocalizationManager.Read ("Localization");
		SupermallConstants.reloadText ();
	}
	/// <summary>
	/// Unknown names fall back to English, so the saved "lang" value is always one of the eight
	/// listed languages.
	/// </summary>
	public void selectLanguage(string lang)
	{
		switch (lang) {
		case "English":
			LocalizationManager.Language = "English";
			break;
		case "Germany":
			LocalizationManager.Language = "Germany";
			break;
		case "Russian":
			LocalizationManager.Language = "Russian";
			break;
		case "French":
			LocalizationManager.Language = "French";
			break;
		case "Spanish":
			LocalizationManager.Language = "Spanish";
			break;
		case "Bhasha":
			LocalizationManager.Language = "Bhasha";
			break;
		case "Portuguese":
			LocalizationManager.Language = "Portuguese";
			break;
		case "Hindi":
			LocalizationManager.Language = "Hindi";
			break;
		default:
			LocalizationManager.Language = "English";
			break;

		}
		Singleton<CustomAnalytics>.Instance.GameLanguageSelected (LocalizationManager.Language);
		PlayerPrefs.SetString ("lang", LocalizationManager.Language);
		PlayerPrefs.Save ();
		SupermallConstants.reloadText ();
	}
	/// <summary>
	/// Unlike selectLanguage, this sets the language without validating, saving, logging or
	/// reloading text.
	/// </summary>
	public void SetLocalization(string localization){
		LocalizationManager.Language = localization;
	}
}
}

/*
 * Fills a media bio panel with the current media item's trade, quote, sites and episode. The text
 * comes from I2 localization keys built from the item's fields. Each section's objects are shown
 * or hidden depending on whether the item has data for it. The base MediaPanel then fills its own
 * part.
 */
using UnityEngine;
using UnityEngine.UI;

public class BioPanel : MediaPanel
{
    [SerializeField]
    private Text[] infoboxTrade;
    [SerializeField]
    private GameObject communityTradeHyphen;

    [SerializeField]
    private Text siteLabel;
    [SerializeField]
    private Text infoboxSites;
    [SerializeField]
    private GameObject siteSpacer;

    [SerializeField]
    private Text infoboxQuote;

    [SerializeField]
    private Text infoboxEpisodes;
    [SerializeField]
    private GameObject episodeSpacer;


    /// <summary>
    /// Refreshes the content every time the panel is enabled, after the base class has run its own
    /// enable logic.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        SetInfo();
    }

    public override void SetInfo()
    {
        // An empty trade string means the item has none. The hyphen and every trade text are then
        // hidden, and their text is left unchanged.
        bool hasNormalTrade = MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].trade != string.Empty;
        communityTradeHyphen.SetActive(hasNormalTrade);

        foreach (Text tradeInfoText in infoboxTrade)
        {
            tradeInfoText.gameObject.SetActive(hasNormalTrade);

            if (hasNormalTrade)
            {
                // Every trade text gets the same value, localized from the key "Media/Bio Misc/"
                // followed by the trade string.
                tradeInfoText.text = I2.Loc.ScriptLocalization.Get("Media/Bio Misc/" + MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].trade);
            }
        }

        // The quote key is built from the item ID. A localized value of exactly "no quote" marks
        // an item without a quote, and the quote's parent object is then hidden.
        string quoteLocString = I2.Loc.ScriptLocalization.Get("Media/Bio Quote/Bio Quote " + MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].ID);
        if (quoteLocString != "no quote")
        {
            infoboxQuote.transform.parent.gameObject.SetActive(true);
            // The quote is followed by a line break, two dashes and the speaker's localized name,
            // read from the Bio Name key with the same ID.
            infoboxQuote.text = quoteLocString + "\n-- " + I2.Loc.ScriptLocalization.Get("Media/Bio Name/Bio Name " + MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].ID);
        }
        else
        {
            infoboxQuote.transform.parent.gameObject.SetActive(false);
        }

        // With an empty sites array, the label, the list and the spacer are all hidden together.
        if (MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].sites.Length > 0)
        {
            siteLabel.gameObject.SetActive(true);
            infoboxSites.gameObject.SetActive(true);
            siteSpacer.SetActive(true);

            string siteString = string.Empty;

            for (int i = 0; i < MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].sites.Length; i++)
            {
                // Each site becomes a bullet line. A line break is added only between entries, so
                // two sites give " • A", a break, then " • B", with no trailing break.
                siteString = siteString + " • " + I2.Loc.ScriptLocalization.Get("Media/Bio Misc/" + MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].sites[i]);

                if (i < MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].sites.Length - 1)
                {
                    siteString += "\n";
                }
            }

            infoboxSites.text = siteString;
        }
        else
        {
            siteLabel.gameObject.SetActive(false);
            infoboxSites.gameObject.SetActive(false);
            siteSpacer.SetActive(false);
        }

        if (MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].appearsInEpisode != string.Empty)
        {
            infoboxEpisodes.transform.parent.gameObject.SetActive(true);
            // The episode text is shown as stored, without a localization lookup.
            infoboxEpisodes.text = MediaManager.instance.mediaItems[MediaManager.instance.currentItemID].appearsInEpisode;
            episodeSpacer.SetActive(true);
        }
        else
        {
            infoboxEpisodes.transform.parent.gameObject.SetActive(false);
            episodeSpacer.SetActive(false);
        }

        // The base SetInfo runs last, after the bio-specific fields are set.
        base.SetInfo();
    }
}

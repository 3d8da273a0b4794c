/*
 * Builds an Announcement from raw JSON. The id is read at once, while title, message and imageURL
 * stay as JSON tokens keyed by language code, so each localized getter looks its language up when
 * called. The "action" token is turned into an AnnouncementAction whose payload subclass is chosen
 * by its "type". ActiveDate is a plain start and end pair.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Announcement {
    private string Id;

    private JToken title;
    private JToken message;
    private JToken imageURL;

    private AnnouncementAction action;

    public Announcement(string json) {
        JObject parsedRawData = JObject.Parse(json);

        // If there is no "id" key, the indexer returns null and this call throws, so the
        // constructor fails.
        Id = parsedRawData["id"].ToObject<string>();
        // Each token is kept unparsed, an object mapping language codes to strings, such as {"en":
        // "...", "fr": "..."}.
        title = parsedRawData["title"];
        message = parsedRawData["message"];
        imageURL = parsedRawData["imageURL"];

        action = CreateAction(parsedRawData["action"]);
    }

    private AnnouncementAction CreateAction(JToken actionJtoken) {
        // The action token must contain "type". When it is missing, this line throws.
        string type = actionJtoken["type"].ToObject<string>();
        ActionData actionData = null;

        switch(type) {
            case AnnouncementAction.REDIRECT_URL:
				actionData = actionJtoken["actionData"].ToObject<RedirectActionData>();
                break;

            case AnnouncementAction.OPEN_IAP:
                actionData = actionJtoken["actionData"].ToObject<OpenIAPActionData>();
                break;

            case AnnouncementAction.GET_REWARD:
                actionData = actionJtoken["actionData"].ToObject<GetRewardActionData>();
                break;

            case AnnouncementAction.PERIODIC_CHALLENGE:
                actionData = actionJtoken["actionData"].ToObject<PeriodicChallengeActionData>();
                break;

            case AnnouncementAction.WIN_STREAK_REWARD:
                actionData = actionJtoken["actionData"].ToObject<WinStreakRewardActionData>();
                break;

            case AnnouncementAction.WIN_LEVEL_REWARD:
                actionData = actionJtoken["actionData"].ToObject<WinLevelRewardActionData>();
                break;

            // An unknown type still produces an action carrying that type string, with null
            // actionData.
            default:
                break;
        }

        return new AnnouncementAction { type = type, actionData = actionData};
    }

    public string GetId() {
        return Id;
    }

    public string GetLocalizedTitle(string activeLanguageCode = "") {
        // Null or "" becomes "en", and "fr" stays "fr". If the token has no key for the chosen
        // language, the lookup is null and the call throws instead of falling back to English.
        string langCode = !string.IsNullOrEmpty(activeLanguageCode) ? activeLanguageCode : "en";
        return title[langCode].ToObject<string>();
    }

    public string GetLocalizedMessage(string activeLanguageCode = "") {
        string langCode = !string.IsNullOrEmpty(activeLanguageCode) ? activeLanguageCode : "en";
        return message[langCode].ToObject<string>();
    }

    public string GetLocalizedImageURL(string activeLanguageCode = "") {
        string langCode = !string.IsNullOrEmpty(activeLanguageCode) ? activeLanguageCode : "en";
        return imageURL[langCode].ToObject<string>();
    }

    public ActiveDate GetActiveDate() {
        // Built with the empty constructor, so both dates hold DateTime's default value.
        ActiveDate date = new ActiveDate();
        return date;
    }

    public AnnouncementAction GetAction() {
        return action;
    }

    override public string ToString() {
        string meta = @"
            -----------
            ID = {0}
            Title = {1}
            Message = {2},
            ImageURL = {3},
            Action = {4}
            -----------
        ";

        // Calls the getters with no language, so the output shows the "en" texts.
        return string.Format(meta, this.GetId(), this.GetLocalizedTitle(), this.GetLocalizedMessage(), this.GetLocalizedImageURL(), this.GetAction());
    }
}

public class ActiveDate {
    public DateTime startDate;
    public DateTime endDate;

    public ActiveDate() {
    }

    public ActiveDate(DateTime startDate, DateTime endDate) {
        this.startDate = startDate;
        this.endDate = endDate;
    }

    public override string ToString() {
        return string.Format("{0} - {1}", startDate.ToString(), endDate.ToString());
    }
}

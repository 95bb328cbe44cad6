/*
 * Opens popups through PopupBase.ShowPopup and checks what they show, the event and url lines
 * printed to m_output, the saved BUCKET_GENERAL string and the last entry in
 * GDPRServer.s_received. The GDPR popup is always set up by OpenGDPR with version 3, so saved keys
 * end in _3. Some tests close the popup at the end.
 */
using System.Linq;
using Core.Events;
using Core.GDPR;
using Core.Localisation;
using Core.Utils;
using Evrario;
using EvrarioServer;
using UI;
using UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : GameTest
{
    private static PopUpGDPR OpenGDPR(System.Action<int> callback = null)
    {
        // The callback gets the popup's int result. Close gives 0.
        PopUpGDPR popup = PopupBase.ShowPopup<PopUpGDPR>(PopUpGDPR.PREFAB_NAME, callback);
        // Configure runs after the popup is shown. It receives three body and link key pairs
        // numbered 1 to 3, each with its own URL.
        popup.Configure(new GDPRData
        {
            version = 3,
            titleKey = "GDPR_TITLE",
            bodyLinks = Enumerable.Range(1, 3).Select(i => new GDPRBodyLink { bodyKey = "GDPR_BODY_" + i, linkKey = "GDPR_LINK_" + i, link = "https://example.com/" + i }).ToArray(),
            revokeConsentIosKey = "GDPR_REVOKE_IOS",
            revokeConsentAndroidKey = "GDPR_REVOKE_ANDROID",
        });
        return popup;
    }

    private static Text[] TextGroup(PopUpGDPR popup)
    {
        // Only texts whose direct parent is named TextGroup count, which leaves out texts such as
        // Title. The order is that of GetComponentsInChildren.
        return popup.GetComponentsInChildren<Text>().Where(text => text.transform.parent.name == "TextGroup").ToArray();
    }

    [Fact]
    public void BackClosesOnlyTheOnePopupOpen()
    {
        GodMessagePopup message = PopupBase.ShowPopup<GodMessagePopup>(GodMessagePopup.PREFAB_NAME, null);
        message.Init("Notice", "Servers restart tonight");
        Assert.Equal("Servers restart tonight", Shown("Body"));
        // The GDPR popup opens on top of the message popup.
        PopUpGDPR gdpr = OpenGDPR();

        GeneralEvents.SendSystemBackPressedEvent();
        // With two popups open, back closes neither.
        Assert.Equal(2, PopupBase.NumPopupsActive());

        gdpr.ClosePopup();
        GeneralEvents.SendSystemBackPressedEvent();
        // With only the message left, back closes it. The count drops to 0 at once, while its
        // Outro animation still runs.
        Assert.Equal(0, PopupBase.NumPopupsActive());
        Assert.Equal("Outro", message.GetComponent<UIAnimator>().GetCurrentAnim());
        Frames();
        // The frames let the outro end and destroy the message popup.
        Assert.True(null == message);

        PopupBase.LogPendingPopup();
        // A logged pending popup counts as active even though none is shown. Closing the next
        // popup with back clears that.
        Assert.True(PopupBase.IsTherePopupActive());
        PopupBase.ShowPopup<PopupNoConnection>("Prefabs/PopUps/PopUpNoConnection", null);
        GeneralEvents.SendSystemBackPressedEvent();
        Assert.False(PopupBase.IsTherePopupActive());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GDPRShowsTextsAndLinksAndRefusalOnlyWhenAllowed(bool allowNoConsent)
    {
        // The setting is changed on the settings singleton before the popup reads it when opening.
        MonoSingleton<GameSettingsManager>.Instance.GetGameSettings().gdpr.allowNoConsent = allowNoConsent;
        PopUpGDPR popup = OpenGDPR();

        Assert.Equal("Your privacy", Shown("Title"));
        string[] keys = { "GDPR_BODY_1", "GDPR_LINK_1", "GDPR_BODY_2", "GDPR_LINK_2", "GDPR_BODY_3", "GDPR_LINK_3" };
        // Texts alternate body and link for each pair, localised through TextManager.Get.
        Assert.Equal(keys.Select(TextManager.Get), TextGroup(popup).Select(text => text.text));
        // Only link texts have a Button. Pressing each one opens its URL and logs an event.
        foreach (Button link in TextGroup(popup).Select(text => text.GetComponent<Button>()).Where(button => null != button))
        {
            link.onClick.Invoke();
        }
        string output = m_output.ToString();
        Assert.Contains("[event] gdpr_popup_shown no_consent_allowed=" + allowNoConsent, output);
        // The url line comes directly before its event line.
        Assert.Contains("[url] https://example.com/1\n[event] gdpr_link_pressed version=3 no_consent_allowed=" + allowNoConsent, output);
        Assert.Contains("[url] https://example.com/3", output);
        Assert.Equal(allowNoConsent, null != GameObject.Find("NoThanks"));
        // The NoThanks button and the Footer exist only when refusal is allowed.
        Assert.Equal(allowNoConsent, null != GameObject.Find("Footer"));
        popup.ClosePopup();
    }

    [Fact]
    public void TickTogglesOkButton()
    {
        PopUpGDPR popup = OpenGDPR();
        Button ok = GameObject.Find("Ok").GetComponent<Button>();
        // The Ok text colour is read before any tick so the second tick can be checked against it.
        Color startColor = GameObject.Find("OkText").GetComponent<Text>().color;

        Click("TickBox");
        Assert.True(ok.interactable);
        // Ticking enables Ok and turns its text white. A second tick restores both.
        Assert.Equal(Color.white, GameObject.Find("OkText").GetComponent<Text>().color);

        Click("TickBox");
        Assert.False(ok.interactable);
        Assert.Equal(startColor, GameObject.Find("OkText").GetComponent<Text>().color);
        popup.ClosePopup();
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, "GDPR_REVOKE_IOS")]
    [InlineData(RuntimePlatform.Android, "GDPR_REVOKE_ANDROID")]
    public void AgreeSavesTellsServerAndShowsRevokeText(RuntimePlatform platform, string revokeKey)
    {
        // The platform picks which revoke text shows after agreeing.
        Application.platform = platform;
        int closedWith = -1;
        PopUpGDPR popup = OpenGDPR(result => closedWith = result);
        // Back with the GDPR popup open leaves it open, so TickBox can still be found.
        GeneralEvents.SendSystemBackPressedEvent();
        Click("TickBox");
        Click("Ok");
        Frames();

        // Saved values are newline-separated key=value pairs. The agree time is stored as digits.
        Assert.Matches("agreed_3=True\ntime_agreed_3=\\d+", PlayerPrefs.GetString("BUCKET_GENERAL"));
        Assert.Equal((3, true), (GDPRServer.s_received[^1].version, GDPRServer.s_received[^1].agreed));
        // After agreeing, the text group holds only the revoke text for the platform.
        Assert.Equal(new[] { TextManager.Get(revokeKey) }, TextGroup(popup).Select(text => text.text));
        Assert.Null(GameObject.Find("Ok"));
        Assert.Null(GameObject.Find("NoThanks"));
        Assert.Contains("[event] gdpr_I_agree_ok_pressed", m_output.ToString());

        Click("Close");
        // Close after agreeing calls the callback with 0 and leaves no popup open.
        Assert.Equal(0, closedWith);
        Assert.Equal(0, PopupBase.NumPopupsActive());
    }

    [Fact]
    public void NoThanksSavesRefusalAndCloses()
    {
        PopUpGDPR popup = OpenGDPR();
        Click("NoThanks");
        Frames();

        // StartsWith is used because other keys may follow the refusal.
        Assert.StartsWith("agreed_3=False", PlayerPrefs.GetString("BUCKET_GENERAL"));
        Assert.False(GDPRServer.s_received[^1].agreed);
        Assert.Contains("[event] gdpr_no_thanks_pressed", m_output.ToString());
        Assert.Equal(0, PopupBase.NumPopupsActive());
        // After the frames the popup object has been destroyed.
        Assert.True(null == popup);
    }
}

/*
 * Tests the account pages: adding or changing the e-mail, with checks in the client and the server
 * refusing a taken address; accepting the terms, which can lead to the account-deleted screen; and
 * opening the terms page for the system language. Credentials loads the add-credentials page,
 * wires its input and button events by hand, and shows it full screen. Dispose restores the system
 * language and the app culture, because both are static and would otherwise carry into later
 * tests.
 */
using System.Linq;
using mercApp;
using Newtonsoft.Json.Linq;
using prefabs;
using UnityEngine;
using Xunit;

public class J14_AccountTests : GameTest {
    static AddCredentials Credentials() {
        var page = EngineHost.Load<AddCredentials>(false);
        // These listeners are what make setting the input text and invoking onClick reach the
        // page, as they would through the UI.
        page.emailInput.onValueChanged.AddListener(_ => page.OnEmailInputChanged());
        page.sendButton.onClick.AddListener(page.OnAddCredentialsClick);
        Fullscreen.Show<AddCredentials>();
        return page;
    }

    static DialogBox Dialog() => Object.FindObjectOfType<DialogBox>();

    [Fact]
    public void J14_AddCredentialsStoresTheEmail() {
        Start();
        var page = Credentials();
        // With no e-mail stored, the button reads Create and stays disabled until a valid address
        // is typed; once an address is saved it reads Edit.
        Assert.Equal("Create", page.buttonText.text);
        Assert.False(page.sendButton.interactable);

        page.emailInput.text = "bob@mail.org";
        Assert.False(page.emailErrorFrame.gameObject.activeSelf);
        Assert.True(page.sendButton.interactable);
        page.sendButton.onClick.Invoke();

        Assert.Equal("bob@mail.org", (string)server.Models["user"]["email"]);
        Assert.Equal(new[] { "Account", "Your e-mail is saved." }, new[] { Dialog().title.text, Dialog().text.text });
        Assert.False(page.gameObject.activeSelf);
        Assert.Equal("Edit", page.buttonText.text);
    }

    [Theory]
    [InlineData("bob", false)]
    [InlineData("bob@", true)]
    [InlineData("bob@mail", true)]
    public void J14_InvalidEmailShowsItsFrameAndSendsNothing(string email, bool frame) {
        Start();
        var page = Credentials();
        page.emailInput.text = email;
        Assert.Equal(frame, page.emailErrorFrame.gameObject.activeSelf);
        Assert.False(page.sendButton.interactable);
        page.OnAddCredentialsClick();
        // The only request is the one sent at start-up, so the click sent nothing.
        Assert.Single(server.received);
    }

    [Fact]
    public void J14_RefusedEmailKeepsTheWindowAndFreesTheButton() {
        server.Models["user"]["email"] = "old@mail.org";
        // Addresses listed in takenEmails are refused by the server models.
        server.state["takenEmails"] = new JArray("taken@mail.org");
        Start();
        var page = Credentials();
        Assert.Equal(new[] { "Edit", "old@mail.org" }, new[] { page.buttonText.text, page.emailInput.text });

        page.emailInput.text = "taken@mail.org";
        page.sendButton.onClick.Invoke();

        Assert.Equal("credentials.emailTaken", Dialog().text.text);
        Assert.True(page.gameObject.activeSelf);
        // Editing the text after the refusal enables the button again, so the page can be sent a
        // second time.
        page.emailInput.text = "new@mail.org";
        Assert.True(page.sendButton.interactable);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J14_AcceptTermsClosesOrShowsTheDeletedAccount(bool deleted) {
        Start();
        var terms = EngineHost.Load<AcceptTermsDialog>();
        // Passing true includes inactive objects, so the account-deleted screen is found while it
        // is still hidden.
        var gone = Object.FindObjectOfType<AccountDeleted>(true);
        server.Models["user"]["deleted"] = deleted;
        terms.OnAcceptTermsClick();
        Assert.Equal("AcceptTerms", server.received.Last().Key);
        // The terms dialog closes unless the server reports the account deleted. In that case the
        // dialog stays open and the account-deleted screen is shown; no dialog box appears in
        // either case.
        Assert.Equal(deleted, terms.gameObject.activeSelf);
        Assert.Equal(deleted, gone.gameObject.activeSelf);
        Assert.Null(Dialog());
    }

    [Theory]
    [InlineData(SystemLanguage.German, "terms_de")]
    [InlineData(SystemLanguage.English, "terms")]
    public void J14_ViewTermsOpensThePageOfTheLanguage(SystemLanguage language, string page) {
        Application.systemLanguage = language;
        Start();
        EngineHost.Load<AcceptTermsDialog>().OnViewTermsClick();
        // German opens the terms_de page and English the plain terms page. The URL is built from
        // the server address and only recorded.
        Assert.Equal(new[] { server.address + "/site/" + page }, EngineHost.openedUrls);
    }

    public override void Dispose() {
        Application.systemLanguage = SystemLanguage.English;
        // The language is restored before the culture is set up again, so the culture that follows
        // matches English.
        App.instance.SetupCulture(false);
        base.Dispose();
    }
}

using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

/// <summary>
/// Initialises the Facebook SDK, logs in, and once logged in opens a single feed dialog built from
/// the inspector fields.
/// </summary>
public class FacebookInteraction : MonoBehaviour {

    /// <summary>
    /// Indicates if the Feed window has already been shown
    /// for the active session, or has not been asked for yet.
    /// </summary>
    private bool _showWindow = true;

    /// <summary>
    /// Determines whether to include the feed dialog properties or
    /// not.
    /// </summary>
    public bool IncludeFeedProperties;

    /// <summary>
    /// The feed recipient id.
    /// </summary>
    public string FeedToId = String.Empty;

    /// <summary>
    /// The feed link.
    /// </summary>
    public string FeedLink = String.Empty;

    /// <summary>
    /// The name of the feed link.
    /// </summary>
    public string FeedLinkName = String.Empty;

    /// <summary>
    /// The feed link caption.
    /// </summary>
    public string FeedLinkCaption = String.Empty;

    /// <summary>
    /// The feed link description.
    /// </summary>
    public string FeedLinkDescription = String.Empty;

    /// <summary>
    /// The feed picture.
    /// </summary>
    public string FeedPicture = String.Empty;

    /// <summary>
    /// The feed media source link.
    /// </summary>
    public string FeedMediaSource = String.Empty;

    /// <summary>
    /// The name of the feed action.
    /// </summary>
    public string FeedActionName = String.Empty;

    /// <summary>
    /// The feed action link.
    /// </summary>
    public string FeedActionLink = String.Empty;

    /// <summary>
    /// The feed reference.
    /// </summary>
    public string FeedReference = String.Empty;

    /// <summary>
    /// The feed properties.
    /// </summary>
    private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();
    
    /// <summary>
    /// Public entry point that starts the init, login and feed sequence.
    /// </summary>
    public void StartFacebook()
    {
        this._showWindow = false;
        this.CallFBInit();
    }
    
    /// <summary>
    /// Inicializa el objeto facebook
    /// </summary>
    private void CallFBInit()
    {
        // OnHideUnity is called when the SDK hides or shows the game.
        FB.Init(OnInitComplete, OnHideUnity, null);
    }

    /// <summary>
    /// Called when the FB.Init method has been completed
    /// </summary>
    private void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

        // Login is requested after every init, whether or not the user is already logged in.
        CallFBLogin();
    }

    /// <summary>
    /// Called when [hide game].
    /// </summary>
    /// <param name="isGameShown">if set to <c>true</c> [is game shown].</param>
    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    /// <summary>
    /// Realiza el login en facebook
    /// </summary>
    private void CallFBLogin()
    {
		// Comma-separated permissions: the email and friend list are requested along with the
		// public profile.
		FB.Login("public_profile,email,user_friends", LoginCallback);
    }

    /// <summary>
    /// Called after the login completes
    /// </summary>
    /// <param name="result">The result.</param>
    private void LoginCallback(FBResult result)
    {
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
        // Polled each frame because login completes asynchronously. The flag limits the feed
        // dialog to one showing per StartFacebook call.
        if (FB.IsLoggedIn && !this._showWindow)
        {
            this._showWindow = true;
            this.CallFBFeed();
            
        }
    }

    /// <summary>
    /// Calls the facebook Feed method.
    /// </summary>
    private void CallFBFeed()
    {
        // Null leaves the properties out of the post when IncludeFeedProperties is off.
        Dictionary<string, string[]> feedProperties = null;

        if (this.IncludeFeedProperties)
        {
            feedProperties = this.FeedProperties;
        }

        FB.Feed(
            toId: this.FeedToId,
            link: this.FeedLink,
            linkName: this.FeedLinkName,
            linkCaption: this.FeedLinkCaption,
            linkDescription: this.FeedLinkDescription,
            picture: this.FeedPicture,
            mediaSource: this.FeedMediaSource,
            actionName: this.FeedActionName,
            actionLink: this.FeedActionLink,
            reference: this.FeedReference,
            properties: feedProperties,
            callback: this.Callback);
    }

    /// <summary>
    /// Handles the Facebook Callback.
    /// </summary>
    /// <param name="result">The <see cref="FBResult"/> instance containing the result of the Facebook call.</param>
    protected void Callback(FBResult result)
    {
        
    }
}

/*
 * Persistent singleton that links the game to a game-services plugin for sign-in, leaderboards and
 * score submission, to an in-app purchase connection, and to Unity Ads videos. SocialConnect
 * attempts sign-in only once per lifetime of this object, using the TriedtoConnect flag, and the
 * leaderboard and score guards also read that flag. An ad runs through ShowRewardedAd, a polling
 * coroutine and HandleShowResult. Other objects poll IsShowingAd, IsFinishedShowingAd,
 * lastShowResult and WhatWentWrong, and OnAdvertisementFinished subscribers are called when an ad
 * counts as watched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Advertisements;

public class SocialManager : Ferr.Singleton<SocialManager>
{
    public delegate void AdvertisementFinished();
    public event AdvertisementFinished OnAdvertisementFinished;

    /// <summary>
    /// These hold the pending submission between SubmitScore and SubmitTestScore, because
    /// submission may wait for the connected event.
    /// </summary>
    private long timeScore;
    private string leaderboard = string.Empty;

    public string WhatWentWrong = string.Empty;
    private string _videoToWatch = "rewardedVideo";

    public bool TriedtoConnect;
    public int AdsShown;

    public bool IsShowingAd;
    public bool IsFinishedShowingAd;
    private bool _isShort;

    public ShowResult lastShowResult;

    private void Awake()
    {
            
        // Keeps this object alive across scene loads, so the ad flags and event subscriptions
        // persist.
        DontDestroyOnLoad(gameObject);
        TriedtoConnect = false;
    }

    private void Start()
    {
        // Subscribes before Connect so the result is not missed. The handler removes itself, so it
        // handles a single connection result.
        UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
        UM_InAppPurchaseManager.Client.Connect();
    }

    private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;

        if (result.isSuccess)
        {
        }
        else
        {
            Debug.Log("Failed to connect");
        }
    }


    //SOCIAL
    public void SocialConnect()
    {
        // Returns when already connected or when an attempt was already made, so the plugin's
        // Connect is reached only on the first call made while disconnected.
        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED || (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED && TriedtoConnect == true))
        {
            return;
        }

        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.OnPlayerConnected += Instance.OnPlayerConnected;
            UM_GameServiceManager.OnPlayerDisconnected += Instance.OnPlayerDisconnected;

            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
            TriedtoConnect = true;
        }
    }

    void OnDisable()
    {
        // Removes the handlers that SocialConnect added; removing a handler that was never
        // attached has no effect.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
    }

    public void OnPlayerConnected()
    {
        print("connected player");
    }

    void OnPlayerDisconnected()
    {
        print("Dis-connected player");
    }

    /// <summary>
    /// Unlike SocialConnect, this calls Connect without checking the state or setting
    /// TriedtoConnect.
    /// </summary>
    public void ConnectPlayer()
    {
        UM_GameServiceManager.Instance.Connect();
    }

    public void DisconnectPlayer()
    {
        UM_GameServiceManager.Instance.Disconnect();
    }

    //LEADERBOARDS

    public void ShowLeaderboards()
    {
        // This guard, and the matching ones below, reduce to: connected, or TriedtoConnect is
        // true.
        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED || (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED && TriedtoConnect == true))
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
        }

    }

    public void ShowLeaderboardLevel()
    {
        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED || (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED && TriedtoConnect == true))
        {
            ShowLeaderboard(leaderboard);
        }
    }

    public void ShowLeaderboard(string id)
    {
        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED || (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED && TriedtoConnect == true))
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardUI(id);
        }
    }

    /// <summary>
    /// This guard reduces to: connected, or no connection attempted yet. For example, time 125
    /// becomes 12.5 s (12500 ms) on iPhone and 125 s (125000 ms) on Android, while other platforms
    /// keep a zero TimeSpan and submit 0. The board id uses lvl + 1, so lvl 0 becomes "Time: Level
    /// 1".
    /// </summary>
    public void SubmitScore(int lvl , float time)
    {
        if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED || (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED && TriedtoConnect == false))
        {
            TimeSpan timeSpan = new TimeSpan();
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    timeSpan = TimeSpan.FromSeconds(time/10);
                    break;
                case RuntimePlatform.Android:
                    timeSpan = TimeSpan.FromSeconds(time);
                    break;
                default:
                    break;
            }

            timeScore = (long) timeSpan.TotalMilliseconds;
            leaderboard = "Time: Level " + (lvl + 1);

            if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
            {
                // While disconnected, it hooks SubmitTestScore to the connected event and
                // connects. SubmitTestScore unhooks itself, so each hook submits once.
                if (TriedtoConnect == false)
                {
                    UM_GameServiceManager.OnPlayerConnected += SubmitTestScore;
                    ConnectPlayer();
                }
            }
            else
            {
                SubmitTestScore();
            }
        }
    }

    /// <summary>
    /// Submits the stored board and time, then unhooks itself. When called directly, the unhook has
    /// no effect.
    /// </summary>
    public void SubmitTestScore()
    {
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore(leaderboard, timeScore);
        UM_GameServiceManager.OnPlayerConnected -= SubmitTestScore;
    }

    void HandleReward(string name, int amount)
    {
    }

    /// <summary>
    /// Resets the ad flags, picks the placement id from _short and starts polling. _isShort later
    /// decides whether a skipped ad counts as finished.
    /// </summary>
    public void ShowRewardedAd(bool _short = false)
    {
        _isShort = _short;
        IsShowingAd = true;
        IsFinishedShowingAd = false;

        if (!_short)
        {
            _videoToWatch = "rewardedVideo";
            StartCoroutine(ShowAdWhenReady());
        }
        else
        {
            _videoToWatch = "video";
            StartCoroutine(ShowAdWhenReady());
        }
    }

    /// <summary>
    /// Checks readiness every 0.1 s for about one second. If the ad is still not ready, it marks
    /// the ad finished, records the message and clears every OnAdvertisementFinished subscriber
    /// without calling them.
    /// </summary>
    public IEnumerator ShowAdWhenReady() {

        float timer = 0;

        while (!Advertisement.IsReady(_videoToWatch) && timer < 1)
        {
            timer += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }

        if (Advertisement.IsReady(_videoToWatch))
        {
            // The counters and the SaveLoad watch times are updated before Show, so they also
            // count ads that are later skipped or fail.
            AdsShown++;
            SaveLoad.AD_Count++;
            SaveLoad.AD_watchMoment.Add(Time.time);
            WhatWentWrong = "shwoing video";
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(_videoToWatch, options);
        }
        else
        {
            //show we probably didnt connect to internet so we shouldnt display the popup
            IsFinishedShowingAd = true;
            SomethingWentWrongPopup("Could not load an ad : Is Initialized : " + Advertisement.isInitialized);
            OnAdvertisementFinished = null;
        }
    }
    
       
    

    public void ShowAd(bool _short = false)
    {
    }

    /// <summary>
    /// Clears IsShowingAd but leaves IsFinishedShowingAd as the caller set it.
    /// </summary>
    private void SomethingWentWrongPopup(string text)
    {
            IsShowingAd = false;
        WhatWentWrong = text;
    }

    /// <summary>
    /// Finished always calls subscribers. Skipped calls them only for short ads, and a skipped long
    /// ad leaves IsFinishedShowingAd false. Failed records the message. Whatever the result,
    /// subscribers are cleared afterwards, so callers must subscribe again for each ad, and
    /// IsShowingAd becomes false.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        lastShowResult = result;
        switch (result)
        {
            case ShowResult.Finished:
                if (OnAdvertisementFinished != null)
                {
                    OnAdvertisementFinished();
                }

                Debug.Log("The ad was successfully shown.");
                IsFinishedShowingAd = true;
                break;
            case ShowResult.Skipped:
                if (_isShort == true)
                {
                    if (OnAdvertisementFinished != null)
                    {
                        OnAdvertisementFinished();
                    }

                    Debug.Log("The ad was successfully shown.");
                    IsFinishedShowingAd = true;
                }
                else
                {

                }

                break;
            case ShowResult.Failed:
                SomethingWentWrongPopup("Could not load Ad : Is Initialized : " + Advertisement.isInitialized);
                break;
        }

        OnAdvertisementFinished = null;
        IsShowingAd = false;
    }
}

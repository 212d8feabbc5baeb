/*
 * Tracks sign-in to Facebook, Game Center, Google, Twitter and guest mode, leaving plugin work to
 * AnalyticsSingleton and persisted flags to LocalDataContainer. Two flags, authenticating and
 * authenticated, gate login attempts. SilentAuthenticate and Authenticate set authenticating and
 * start a plugin login that reports back through OnAuthenticated. That method clears the flag,
 * records success and fires any caller callback stored by Authenticate. Log-out paths reset both
 * flags and the engine access token, and achievement reports go through Unity's Social API only
 * while Google is signed in, retrying failed reports a limited number of times.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.SocialPlatform
{
    public class SocialPlatform
    {
        public delegate void AuthCallback(bool success);

        /// <summary>
        /// Set by a successful OnAuthenticated and cleared by every log-out path.
        /// </summary>
        bool authenticated = false;
        /// <summary>
        /// True while a plugin login is in flight. It blocks new attempts until OnAuthenticated or
        /// an unsupported-platform branch clears it.
        /// </summary>
        bool authenticating = false;

        /// <summary>
        /// Only one caller callback is kept; a new Authenticate call replaces it, and
        /// OnAuthenticated detaches it before use.
        /// </summary>
        private AuthCallback authCallback;

        public SocialPlatform()
        {
            
        }

        public static readonly SocialPlatform Instance = new SocialPlatform();
        

        public bool Authenticated { get { return this.authenticated; } }
        public bool Authenticating { get { return this.authenticating; } }

        public string AccessToken
        {
            get
            {
                string accessToken = string.Empty;
                // Token of the platform GetPlatformId picks; guest and no login both yield an
                // empty string.
                switch (GetPlatformId())
                {
                    case PlatformID.FACEBOOK:
                        accessToken = AnalyticsSingleton.Instance.GetAccessToken(LoginType.FACEBOOK);
                        break;
                    case PlatformID.GAMECENTER_IOS:
                        accessToken = AnalyticsSingleton.Instance.GetAccessToken(LoginType.GAMECENTER_IOS);
                        break;
                    case PlatformID.GOOGLE:
                        accessToken = AnalyticsSingleton.Instance.GetAccessToken(LoginType.GOOGLE);
                        break;
                    case PlatformID.TWITTER:
                        accessToken = AnalyticsSingleton.Instance.GetAccessToken(LoginType.TWITTER);
                        break;
                }
                return accessToken;
            }
        }

        /// <summary>
        /// Starts at 0; InitMyLeaderboardScore sets it to -1 when Google is signed in.
        /// </summary>
        public long MyLeaderboardScore { get; private set; }

        /// <summary>
        /// Same mapping as AccessToken but for a given platform. The token is fetched whether or
        /// not that platform is signed in, and GUEST or other ids yield an empty string.
        /// </summary>
        public string GetAccessTokenWithLoginType(PlatformID platformID)
        {
            string accessToken = string.Empty;
            switch (platformID)
            {
                case PlatformID.FACEBOOK:
                    accessToken = AnalyticsSingleton.Instance.GetAccessToken(LoginType.FACEBOOK);
                    break;
                case PlatformID.GAMECENTER_IOS:
                    accessToken = AnalyticsSingleton.Instance.GetAccessToken(LoginType.GAMECENTER_IOS);
                    break;
                case PlatformID.GOOGLE:
                    accessToken = AnalyticsSingleton.Instance.GetAccessToken(LoginType.GOOGLE);
                    break;
                case PlatformID.TWITTER:
                    accessToken = AnalyticsSingleton.Instance.GetAccessToken(LoginType.TWITTER);
                    break;
            }
            return accessToken;
        }


        /// <summary>
        /// Checks a fixed priority order and returns the first signed-in platform, so Facebook wins
        /// over Game Center, Google, guest and Twitter. Twitter is returned only when guest mode is
        /// also off. Each call writes a dev log line.
        /// </summary>
        public PlatformID GetPlatformId()
        {
            if (IsLoggedIn(PlatformID.FACEBOOK))
            {
                Util.DevLogFormat("platformID: {0}", PlatformID.FACEBOOK);
                return PlatformID.FACEBOOK;
            }
            if (IsLoggedIn(PlatformID.GAMECENTER_IOS))
            {
                Util.DevLogFormat("platformID: {0}", PlatformID.GAMECENTER_IOS);
                return PlatformID.GAMECENTER_IOS;
            }
            if (IsLoggedIn(PlatformID.GOOGLE))
            {
                Util.DevLogFormat("platformID: {0}", PlatformID.GOOGLE);
                return PlatformID.GOOGLE;
            }
            if (IsLoggedIn(PlatformID.GUEST))
            {
                Util.DevLogFormat("platformID: {0}", PlatformID.GUEST);
                return PlatformID.GUEST;
            }
            if (IsLoggedIn(PlatformID.TWITTER))
            {
                Util.DevLogFormat("platformID: {0}", PlatformID.TWITTER);
                return PlatformID.TWITTER;
            }

            Util.DevLogFormat("platformID: {0}", PlatformID.INVALID_PLATFORM_ID);

            return PlatformID.INVALID_PLATFORM_ID;
        }
        
        /// <summary>
        /// Returns an empty string when the platform is not signed in, and also for GUEST, which
        /// has no case.
        /// </summary>
        public string GetPlatformUserId(PlatformID platformId)
        {
            if (IsLoggedIn(platformId))
            {
                switch (platformId)
                {
                    case PlatformID.FACEBOOK:
                        return AnalyticsSingleton.Instance.facebookId;
                    case PlatformID.GAMECENTER_IOS:
                        return AnalyticsSingleton.Instance.iosGameCenterId;
                    case PlatformID.GOOGLE:
                        return AnalyticsSingleton.Instance.googleId;
                    case PlatformID.TWITTER:
                        return AnalyticsSingleton.Instance.twitterId;
                }
            }

            return string.Empty;
        }

        public void SilentAuthenticate()
        {
            // Guest sessions are never re-authenticated silently.
            if (GetPlatformId() == PlatformID.GUEST)
                return;

            // A login in progress or already completed makes this a no-op.
            if (authenticating || authenticated)
                return;

            authenticating = true;
            
            // Recovers an earlier Google session. The saved flag says Google was signed in and
            // this is not the first Google login, yet no platform currently reports a login, so a
            // Google login with the third argument true is started.
            if (!AnalyticsSingleton.Instance.IsGoogleFirstLogin && LocalDataContainer.IsGoogleLogedin && GetPlatformId() == PlatformID.INVALID_PLATFORM_ID)
            {
                AnalyticsSingleton.Instance.LogIn(LoginType.GOOGLE, OnAuthenticated, true); 
                return;
            }

            // Otherwise repeats the login for whichever platform GetPlatformId now reports, again
            // with the third argument true.
            switch (GetPlatformId())
            {
                case PlatformID.GAMECENTER_IOS:                    
                    AnalyticsSingleton.Instance.LogIn(LoginType.GAMECENTER_IOS, OnAuthenticated, true);                    
                    break;
                case PlatformID.GOOGLE:                    
                    AnalyticsSingleton.Instance.LogIn(LoginType.GOOGLE, OnAuthenticated, true);                    
                    break;
                case PlatformID.FACEBOOK:                    
                    AnalyticsSingleton.Instance.LogIn(LoginType.FACEBOOK, OnAuthenticated, true);
                    break;
                case PlatformID.TWITTER:                    
                    AnalyticsSingleton.Instance.LogIn(LoginType.TWITTER, OnAuthenticated, true);
                    break;
                default:
                    // No platform to log in to, so the flag is released; otherwise every later
                    // attempt would return early.
                    authenticating = false;
                    break;
            }
        }
        public void OnAuthenticated(bool success)
        {           
            // Success marks the session authenticated, prepares the leaderboard score and sends
            // the authenticate_sns event; failure persists IsLoggedOut.
            if (success)
            {
                InitMyLeaderboardScore();
                this.authenticated = true;
                AnalyticsSingleton.Instance.SendLogEventWithType(LogEventType.authenticate_sns);
            }
            else
            {
                LocalDataContainer.IsLoggedOut = true;
                LocalDataContainer.SaveData();
            }

            // The flag is cleared and the stored callback detached before it runs, so the callback
            // can start a new Authenticate without its new callback being wiped afterwards.
            this.authenticating = false;
            var callback = this.authCallback;
            this.authCallback = null;
            if (callback != null)
            {
                callback(success);
            }

            Util.DevLogFormat("authcallback success: {0} authenticating: {1}", success, authenticating); 
        }

        /// <summary>
        /// Unlike SilentAuthenticate this ignores authenticated, so it can sign in again or switch
        /// platform; only a login already in flight blocks it. The plugin is called without the
        /// third argument that the silent path passes as true.
        /// </summary>
        public void Authenticate(PlatformID id, AuthCallback callback = null)
        {
            Util.DevLogFormat("Authenticate : authenticating : {0}", authenticating);

            if (authenticating)
                return;
            authenticating = true;
            // Stored before the plugin call, so it is already in place if OnAuthenticated runs
            // before LogIn returns.
            this.authCallback = callback;

            
            switch (id)
            {
                case PlatformID.FACEBOOK:
                    AnalyticsSingleton.Instance.LogIn(LoginType.FACEBOOK, OnAuthenticated);
                    break;
                case PlatformID.GAMECENTER_IOS:
                    AnalyticsSingleton.Instance.LogIn(LoginType.GAMECENTER_IOS, OnAuthenticated);
                    break;
                case PlatformID.GOOGLE:
                    AnalyticsSingleton.Instance.LogIn(LoginType.GOOGLE, OnAuthenticated);
                    break;
                case PlatformID.TWITTER:
                    AnalyticsSingleton.Instance.LogIn(LoginType.TWITTER, OnAuthenticated);
                    break;
                default:
                    // GUEST and any other id start no login, and the flag is released.
                    authenticating = false;
                    break;
            }
        }

        public bool IsLoggedIn(PlatformID id)
        {
            switch (id)
            {
                case PlatformID.FACEBOOK:
                    return AnalyticsSingleton.Instance.IsLogedIn(LoginType.FACEBOOK);
                case PlatformID.GAMECENTER_IOS:
                    return AnalyticsSingleton.Instance.IsLogedIn(LoginType.GAMECENTER_IOS);
                case PlatformID.GOOGLE:                    
                    return AnalyticsSingleton.Instance.IsLogedIn(LoginType.GOOGLE);
                case PlatformID.TWITTER:
                    return AnalyticsSingleton.Instance.IsLogedIn(LoginType.TWITTER);
                case PlatformID.GUEST:
                    // Guest state lives in LocalDataContainer rather than in the plugin.
                    return LocalDataContainer.IsGuestLoggedIn;
            }
            return false;
        }

        public void LogOut(PlatformID id)
        {
            switch (id)
            {
                case PlatformID.FACEBOOK:
                    AnalyticsSingleton.Instance.LogOut(LoginType.FACEBOOK);
                    break;
                case PlatformID.GAMECENTER_IOS:
                    AnalyticsSingleton.Instance.LogOut(LoginType.GAMECENTER_IOS);
                    break;
                case PlatformID.GOOGLE:                    
                    AnalyticsSingleton.Instance.LogOut(LoginType.GOOGLE);
                    break;
                case PlatformID.TWITTER:                    
                    AnalyticsSingleton.Instance.LogOut(LoginType.TWITTER);
                    break;
                case PlatformID.GUEST:
                    // Guest log-out clears the persisted flag and turns off the engine's guest
                    // mode.
                    LocalDataContainer.IsGuestLoggedIn = false;
                    LocalDataContainer.SaveData();
                    Assets.Script.Engine.Engine.GuestLoginMode = false;                    
                    break;
            }

            // Both flags and the engine token are reset for every id, including ids with no case.
            authenticating = authenticated = false;
            Assets.Script.Engine.Engine.AccessToken = string.Empty;
        }

        public void LogOut()
        {
            LogOut(PlatformID.GAMECENTER_IOS);
            LogOut(PlatformID.FACEBOOK);
            LogOut(PlatformID.GOOGLE);
            LogOut(PlatformID.TWITTER);
            LogOut(PlatformID.GUEST);
            // Set after all five log-outs, and saved so the signed-out state persists.
            LocalDataContainer.IsLoggedOut = true;
            LocalDataContainer.SaveData();

        }

        public void OnlyPluginLogout(LoginType platform)
        {            
            // Signs out at the plugin only. Unlike LogOut it changes no LocalDataContainer flag,
            // but it still resets the local state and the engine token.
            AnalyticsSingleton.Instance.InstantLogOut(platform);
            authenticating = authenticated = false;
            Assets.Script.Engine.Engine.AccessToken = string.Empty;
        }

        public void BreakUp()
        {
            // Cleared before the full log-out, whose SaveData call then stores the empty token.
            LocalDataContainer.GuestLoginTokenValue = string.Empty;
            LogOut();
        }

        private bool CanGPGS
        {
            get
            {
                // Achievement calls are gated on a Google sign-in.
                return IsLoggedIn(PlatformID.GOOGLE);
            }
        }

        public void ShowAchievementsUI()
        {
            if (!CanGPGS)
            {
                return;
            }
        }

        public void RevealAchievement(string achievementId, int iterCount = 3)
        {
            if (iterCount <= 0)
            {
                return;
            }

            if (!CanGPGS)
            {
                return;
            }
            
            // Reports progress 0.0 rather than completion. A failed report calls the method again
            // with one fewer try, so the default 3 gives at most three attempts before iterCount 0
            // stops it. Each retry rechecks the Google sign-in.
            Social.ReportProgress(achievementId, 0.0, (bool success) =>
            {
                if (!success)
                {
                    RevealAchievement(achievementId, iterCount - 1);
                }
            });
        }

        public void UnlockAchievement(string achievementId, int iterCount = 3)
        {
            if (iterCount <= 0)
            {
                return;
            }

            // Unity's Social API takes progress as a percentage, so 100.0 marks the achievement
            // complete.
            const double kProgress = 100.0;

            if (!CanGPGS)
            {
                return;
            }           

            // Same retry pattern as RevealAchievement: up to three reports with the default
            // iterCount.
            Social.ReportProgress(achievementId, kProgress, (bool success) =>
            {
                if (!success)
                {
                    UnlockAchievement(achievementId, iterCount - 1);
                }
            });
        }

        //증가성업적은 IOS만. Android는 오프라인에서도 처리하므로 증가성 업적 설계 안함
        public void IncrementAchievement(string achievementId, int steps, int iterCount = 3)
        {
            if (iterCount <= 0)
            {
                return;
            }

            if (!CanGPGS)
            {
                return;
            }
            
        }

        private string GetRoyalRankAchievementId(int rank)
        {
            // Rank 1 maps to the first id in GPGIDs.RoyalrankIds; ranks below 1 or beyond the
            // array give null.
            var index = rank - 1;
            return index >= 0 && index < GPGIDs.RoyalrankIds.Length ? GPGIDs.RoyalrankIds[index] : null;
        }

        private string GetLevelupAchievmentId(int level)
        {
            // The level-up event is sent for every level, before the filter below.
            AnalyticsSingleton.Instance.SendLogEventLevelUp(level);

            // Only multiples of 10 have an achievement. Level 30 gives index 2, level 25 gives
            // null, and level 0 gives index -1 and so null.
            if (level % 10 > 0)
            {
                return null;
            }

            var index = level / 10 - 1;
            return index >= 0 && index < GPGIDs.LevelIds.Length ? GPGIDs.LevelIds[index] : null;
        }

        public void OnRankAchieved(int rank)
        {
            var id = GetRoyalRankAchievementId(rank);
            // An empty or null id means no achievement exists for this rank.
            if (!string.IsNullOrEmpty(id))
            {
                UnlockAchievement(id);
            }
        }

        public void OnLevelAchieved(int level)
        {
            var id = GetLevelupAchievmentId(level);
            if (!string.IsNullOrEmpty(id))
            {
                UnlockAchievement(id);
            }
        }

        public void AddLeaderboardScore(MultiBattleResult result, int iterCount = 3)
        {
            Util.DevLogFormat("AddLeaderboardScore : {0} : {1}", result.ToString(), iterCount);

            if (iterCount <= 0)
            {
                return;
            }

            if (result != MultiBattleResult.Win)
                return;

            if (!IsLoggedIn(PlatformID.GOOGLE))
            {
                return;
            }          

            // The -1 that InitMyLeaderboardScore sets counts as negative, so this also returns
            // after a Google sign-in.
            if (MyLeaderboardScore < 0)
            {
                return;
            }
        }

        public void ShowLeaderboard()
        {
            if (!IsLoggedIn(PlatformID.GOOGLE))
            {
                return;
            }            
        }

        /// <summary>
        /// Called from a successful OnAuthenticated. With Google signed in it sets the score to -1;
        /// otherwise it leaves the score unchanged.
        /// </summary>
        private void InitMyLeaderboardScore(int iterCount = 3)
        {
            if (iterCount <= 0)
            {
                return;
            }

            if (!IsLoggedIn(PlatformID.GOOGLE))
            {
                return;
            }            

            MyLeaderboardScore = -1;
        }
    }
}

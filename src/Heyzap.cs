using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This needs to be on an active GameObject so that Start runs and sets up all three ad types
/// before any Show call.
/// </summary>
public class Heyzap : MonoBehaviour {

    /// <summary>
    /// Whether an interstitial may be shown when the application resumes
    /// </summary>
    public static bool displayAds = false;

    /// <summary>
    /// Whether or not there is a Heyzap Ad being displayed
    /// </summary>
    private static bool _showingAd = false;
    /// <summary>
    /// Gets whether there is an ad currently displaying.
    /// </summary>
    /// <value>True if showing at least one ad currently.</value>
    public static bool showingAd {
        get {
            return _showingAd;
        }
    }

    /// <summary>
    /// Builds a log message for a successful callback event
    /// </summary>
    public static string logState = "{0}: Callback state '{1}' with tag '{2}'";

    /// <summary>
    /// Builds an error message for an failed callback event
    /// </summary>
    public static string logError = "{0}: Failed to find state '{1}' with tag '{2}'";

    /// <summary>
    /// Initial Start function -- initializes the Heyzap Display System
    /// </summary>
    void Start()
    {
        Debug.Log("Initializing Heyzap");
		// The publisher id must be replaced with a real one; the SDK has to be started before Init
		// fetches any ads.
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);

        Interstitial.Init();
        Incentivized.Init();
        Video.Init();
    }

    /// <summary>
    /// Sometimes pause menu launches ads, this provides a quick check against
    /// that condition. If you are a premium user it prevents the advertising
    /// system from ever displaying an interstitial while paused
    /// </summary>
    void OnApplicationPause( bool paused )
    {
        Debug.Log( String.Format( "HEYZAP: Application focus {0}", paused ) );
        // Fires on resume (paused false); premium users skip both the ad and the flag change.
        if ( !paused && !IfPremium.Enabled() ) {
            // displayAds begins false, so the first resume only arms the flag; an ad appears from
            // the second resume on.
            if ( !showingAd && displayAds ) Interstitial.Show( "Pause" ); // a premium user will never get this
            // The flag stays true after this, so every later resume tries to show an interstitial,
            // limited by the delay in Show.
            displayAds = true; // kindly reset that property so ad's do continue to display on next load up
        }
    }

    /// <summary>
    /// Interstitial events and itneractions managed internally here as part of the
    /// Heyzap system
    /// </summary>
    public static class Interstitial
    {

        /// <summary>
        /// Called when the ad is shown
        /// </summary>
        public static event Action<string> OnShow;

        /// <summary>
        /// Called when the ad is hidden/closed
        /// </summary>
        public static event Action<string> OnHide;

        /// <summary>
        /// Called when the ad is clicked on by user
        /// </summary>
        public static event Action<string> OnClick;

        /// <summary>
        /// Called when an ad failed to show due to an error
        /// </summary>
        public static event Action<string> OnFailed;

        /// <summary>
        /// Called when an ad has fetched and is available
        /// </summary>
        public static event Action<string> OnAvailable;

        /// <summary>
        /// Called when an ad failed to fetch an ad for future display
        /// </summary>
        public static event Action<string> OnFetchedFailed;

        /// <summary>
        /// Called when an ad started showing video and audio resources
        /// </summary>
        public static event Action<string> OnAudioStarting;

        /// <summary>
        /// Called when an ad finished showing video and audio resources
        /// </summary>
        public static event Action<string> OnAudioFinished;

        // start associating the events to each handler object
        private static HZInterstitialAd.AdDisplayListener listener = new HZInterstitialAd.AdDisplayListener(( adState, adTag ) =>
            {
                Action<string> event_action;
                // Unmapped states, and every state that arrives before Init has filled the table,
                // are only logged as warnings.
                if (eventLookup.TryGetValue(adState, out event_action))
                {
                    Debug.Log( String.Format( Heyzap.logState, "INTERSTITIAL", adState, adTag ) );
                    // Events are invoked with the ad tag, not the state name.
                    event_action( adTag );
                }
                else Debug.LogWarning( String.Format( Heyzap.logError, "INTERSTITIAL", adState, adTag ) );
            });
        
        /// <summary>
        /// Time the last interstitial was shown, used to keep ads from
        /// displaying too frequently
        /// </summary>
        private static float lastPlayed = 0;

        /// <summary>
        /// Not the best method -- but a way to avoid a "hard" read from
        /// preventing ads from displaying too frequently
        /// </summary>
        private static float delayTime = 300f;

        /// <summary>
        /// Tracks how many attempts have been made to show the ad and allows 
        /// whether to load a new ad after a max number of failures
        /// </summary>
        private static int attempts = 0;
        /// <summary>
        /// Tracks how many attempts have been made to show the ad and allows 
        /// whether to load a new ad after a max number of failures
        /// </summary>
        private static int maxAttempts = 3;

        /// <summary>
        /// Links events to named strings so we can "listen" to ad events that we desire
        /// </summary>
        private static Dictionary<string, Action<string>> eventLookup = new Dictionary<string, Action<string>>();

        /// <summary>
        /// Wire up and initialize the shows
        /// </summary>
        public static void Init() 
        {
            // Let's associating the listener, downloadedng the ad for display, and mapping all the delegates
            HZInterstitialAd.setDisplayListener( listener );
            // This is fetched under the "Startup" tag, while Show defaults to "default".
            HZInterstitialAd.fetch( "Startup" );
            eventLookup[ "show" ] = (adTag) =>
            {
                if ( OnShow != null ) OnShow( adTag );
            };
            eventLookup[ "hide" ] = (adTag) =>
            {
                if ( OnHide != null ) OnHide( adTag );
            };
            eventLookup[ "click" ] = (adTag) =>
            {
                if ( OnClick != null ) OnClick( adTag );
            };
            eventLookup[ "failed" ] = (adTag) =>
            {
                if ( OnFailed != null ) OnFailed( adTag );
            };
            eventLookup[ "available" ] = (adTag) =>
            {
                if ( OnAvailable != null ) OnAvailable( adTag );
            };
            eventLookup[ "fetched_failed" ] = (adTag) =>
            {
                if ( OnFetchedFailed != null ) OnFetchedFailed( adTag );
            };
            eventLookup[ "audio_starting" ] = (adTag) =>
            {
                if ( OnAudioStarting != null ) OnAudioStarting( adTag );
            };
            eventLookup[ "audio_finished" ] = (adTag) =>
            {
                if ( OnAudioFinished != null ) OnAudioFinished( adTag );
            };

            // attach proper components to the display methods
            OnShow += ShowStarted;
            // Hide and click both count as a finished show, which resets the retry counter.
            OnHide += ShowSuccess;
            OnClick += ShowSuccess;
            // Init subscribes these handlers each time, so calling it twice makes failures trigger
            // two retries.
            OnFailed += ShowFailed;
        }

        /// <summary>
        /// Shows the ad.
        /// </summary>
        private static void ShowStarted( string adTag = "default" ) { 
            Heyzap._showingAd = true;
        }

        /// <summary>
        /// Invokes a retry every 3 ad calls
        /// </summary>
        /// <param name="adTag">Tracking information for the ad unit</param>
        private static void ShowFailed( string adTag = "default" ) { 
            Heyzap._showingAd = false;
            // Allows up to three immediate retries after the first failure, then resets so that
            // the next failure begins a fresh cycle.
            if ( attempts < maxAttempts ) {
                attempts++;
                // The failed show's time is cleared, so the 300 second gap does not block the retry.
                lastPlayed = 0;
                Show( adTag );
            }
            else attempts = 0;
        }

        /// <summary>
        /// Resets the ad count so we can retry if another ad call is made
        /// </summary>
        /// <param name="adTag">Tracking information for the ad unit</param>
        private static void ShowSuccess( string adTag = "default" ) { 
            attempts = 0;
            Heyzap._showingAd = false;
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        public static void Show( string adTag = "default" ) {
            // The time is recorded before showing, so a failed show still uses up the 300 second
            // window.
            if ( lastPlayed == 0 || Time.time - lastPlayed > delayTime ) {
                lastPlayed = Time.time;
                HZInterstitialAd.show( adTag );
            }
        }
    }

    /// <summary>
    /// Incentivized ad events and interactions managed internally here as part
    /// of the heyzao system
    /// </summary>
    public static class Incentivized
    {
        /// <summary>
        /// Called when the ad is shown
        /// </summary>
        public static event Action<string> OnShow;

        /// <summary>
        /// Called when the ad is hidden/closed
        /// </summary>
        public static event Action<string> OnHide;

        /// <summary>
        /// Called when the ad is clicked on by user
        /// </summary>
        public static event Action<string> OnClick;

        /// <summary>
        /// Called when an ad failed to show due to an error
        /// </summary>
        public static event Action<string> OnFailed;

        /// <summary>
        /// Called when an ad has fetched and is available
        /// </summary>
        public static event Action<string> OnAvailable;

        /// <summary>
        /// Called when an ad failed to fetch an ad for future display
        /// </summary>
        public static event Action<string> OnFetchedFailed;

        /// <summary>
        /// Called when the user watchs the ad all the way through
        /// </summary>
        public static event Action<string> OnComplete;

        /// <summary>
        /// Called when the user does not finish watching the video ad
        /// </summary>
        public static event Action<string> OnIncomplete;

        // start associating the events to each handler object
        private static HZIncentivizedAd.AdDisplayListener listener = new HZIncentivizedAd.AdDisplayListener(( adState, adTag ) =>
            {
                Action<string> event_action;
                if (eventLookup.TryGetValue(adState, out event_action))
                {
                    Debug.Log( String.Format( Heyzap.logState, "INCENTIVIZED", adState, adTag ) );
                    event_action( adTag );
                }
                else Debug.LogWarning( String.Format( Heyzap.logError, "INCENTIVIZED", adState, adTag ) );
            });

        /// <summary>
        /// Tracks how many attempts have been made to show the ad and allows 
        /// whether to load a new ad after a max number of failures
        /// </summary>
        private static int attempts = 0;
        /// <summary>
        /// Tracks how many attempts have been made to show the ad and allows 
        /// whether to load a new ad after a max number of failures
        /// </summary>
        private static int maxAttempts = 3;

        /// <summary>
        /// Links events to named strings so we can "listen" to ad events that we desire
        /// </summary>
        private static Dictionary<string, Action<string>> eventLookup = new Dictionary<string, Action<string>>();

        /// <summary>
        /// Wire up and initialize the shows
        /// </summary>
        public static void Init() 
        {
            // Let's associating the listener, downloadedng the ad for display, and mapping all the delegates
            HZIncentivizedAd.setDisplayListener( listener );
            // The prefetch is for "default" only; other tags need Fetch called before IsAvailable
            // can return true.
            HZIncentivizedAd.fetch( "default" );
            eventLookup[ "show" ] = (adTag) =>
            {
                if ( OnShow != null ) OnShow( adTag );
            };
            eventLookup[ "hide" ] = (adTag) =>
            {
                if ( OnHide != null ) OnHide( adTag );
            };
            eventLookup[ "click" ] = (adTag) =>
            {
                if ( OnClick != null ) OnClick( adTag );
            };
            eventLookup[ "failed" ] = (adTag) =>
            {
                if ( OnFailed != null ) OnFailed( adTag );
            };
            eventLookup[ "available" ] = (adTag) =>
            {
                if ( OnAvailable != null ) OnAvailable( adTag );
            };
            eventLookup[ "fetched_failed" ] = (adTag) =>
            {
                if ( OnFetchedFailed != null ) OnFetchedFailed( adTag );
            };
            eventLookup[ "incentivized_result_complete" ] = (adTag) =>
            {
                if ( OnComplete != null ) OnComplete( adTag );
            };
            eventLookup[ "incentivized_result_incomplete" ] = (adTag) =>
            {
                if ( OnIncomplete != null ) OnIncomplete( adTag );
            };

            // attach proper components to the display methods
            OnShow += ShowStarted;
            // Complete and incomplete results do not touch the retry counter; only hide and click
            // reset it.
            OnHide += ShowSuccess;
            OnClick += ShowSuccess;
            OnFailed += ShowFailed;
        }

        /// <summary>
        /// Fetches a new video ad so we can display it instantly when we choose to
        /// </summary>
        public static void Fetch( string adTag = "default" ) {
            HZIncentivizedAd.fetch( adTag ); 
        }

        /// <summary>
        /// Shows the ad.
        /// </summary>
        private static void ShowStarted( string adTag = "default" ) { 
            Heyzap._showingAd = true;
        }

        /// <summary>
        /// Invokes a retry every 3 ad calls
        /// </summary>
        /// <param name="adTag">Tracking information for the ad unit</param>
        private static void ShowFailed( string adTag = "default" ) { 
            Heyzap._showingAd = false;
            if ( attempts < maxAttempts ) {
                attempts++;
                // The incentivized Show has no delay, so a failure retries immediately, up to
                // three times.
                Show( adTag );
            }
            else attempts = 0;
        }

        /// <summary>
        /// Resets the ad count so we can retry if another ad call is made
        /// </summary>
        /// <param name="adTag">Tracking information for the ad unit</param>
        private static void ShowSuccess( string adTag = "default" ) {
            attempts = 0;
            Heyzap._showingAd = false;
        }

        /// <summary>
        /// Indicates to the callee if there is an ad available to be displayed
        /// </summary>
        /// <returns>Whether the ad is currently ready to display</returns>
        public static bool IsAvailable( string adTag = "default" ) {
            return HZIncentivizedAd.isAvailable( adTag );
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        public static void Show( string adTag = "default" ) {
            // No availability check is made here, so callers should test IsAvailable first,
            // otherwise the show fails and starts the retry cycle.
            HZIncentivizedAd.show( adTag );
        }
    }

    /// <summary>
    /// Video events and interaction managed intenrally here as part of the
    /// Heyzap system
    /// </summary>
    public static class Video
    {
        /// <summary>
        /// Called when the ad is shown
        /// </summary>
        public static event Action<string> OnShow;

        /// <summary>
        /// Called when the ad is hidden/closed
        /// </summary>
        public static event Action<string> OnHide;

        /// <summary>
        /// Called when the ad is clicked on by user
        /// </summary>
        public static event Action<string> OnClick;

        /// <summary>
        /// Called when an ad failed to show due to an error
        /// </summary>
        public static event Action<string> OnFailed;

        /// <summary>
        /// Called when an ad has fetched and is available
        /// </summary>
        public static event Action<string> OnAvailable;

        /// <summary>
        /// Called when an ad failed to fetch an ad for future display
        /// </summary>
        public static event Action<string> OnFetchedFailed;

        /// <summary>
        /// Called when an ad started showing video and audio resources
        /// </summary>
        public static event Action<string> OnAudioStarting;

        /// <summary>
        /// Called when an ad finished showing video and audio resources
        /// </summary>
        public static event Action<string> OnAudioFinished;

        // start associating the events to each handler object
        private static HZVideoAd.AdDisplayListener listener = new HZVideoAd.AdDisplayListener(( adState, adTag ) =>
            {
                Action<string> event_action;
                if (eventLookup.TryGetValue(adState, out event_action))
                {
                    Debug.Log( String.Format( Heyzap.logState, "VIDEO", adState, adTag ) );
                    event_action( adTag );
                }
                else Debug.LogWarning( String.Format( Heyzap.logError, "VIDEO", adState, adTag ) );
            });
        
        /// <summary>
        /// Tracks how many attempts have been made to show the ad and allows 
        /// whether to load a new ad after a max number of failures
        /// </summary>
        private static int attempts = 0;
        /// <summary>
        /// Tracks how many attempts have been made to show the ad and allows 
        /// whether to load a new ad after a max number of failures
        /// </summary>
        private static int maxAttempts = 3;

        /// <summary>
        /// Links events to named strings so we can "listen" to ad events that we desire
        /// </summary>
        private static Dictionary<string, Action<string>> eventLookup = new Dictionary<string, Action<string>>();

        /// <summary>
        /// Wire up and initialize the shows
        /// </summary>
        public static void Init() 
        {
            // Let's associating the listener, downloadedng the ad for display, and mapping all the delegates
            HZVideoAd.setDisplayListener( listener );
            // Only the "default" tag is prefetched here.
            HZVideoAd.fetch( "default" );
            eventLookup[ "show" ] = (adTag) =>
            {
                if ( OnShow != null ) OnShow( adTag );
            };
            eventLookup[ "hide" ] = (adTag) =>
            {
                if ( OnHide != null ) OnHide( adTag );
            };
            eventLookup[ "click" ] = (adTag) =>
            {
                if ( OnClick != null ) OnClick( adTag );
            };
            eventLookup[ "failed" ] = (adTag) =>
            {
                if ( OnFailed != null ) OnFailed( adTag );
            };
            eventLookup[ "available" ] = (adTag) =>
            {
                if ( OnAvailable != null ) OnAvailable( adTag );
            };
            eventLookup[ "fetched_failed" ] = (adTag) =>
            {
                if ( OnFetchedFailed != null ) OnFetchedFailed( adTag );
            };
            eventLookup[ "audio_starting" ] = (adTag) =>
            {
                if ( OnAudioStarting != null ) OnAudioStarting( adTag );
            };
            eventLookup[ "audio_finished" ] = (adTag) =>
            {
                if ( OnAudioFinished != null ) OnAudioFinished( adTag );
            };

            // attach proper components to the display methods
            OnShow += ShowStarted;
            OnHide += ShowSuccess;
            OnClick += ShowSuccess;
            OnFailed += ShowFailed;
        }
        
        /// <summary>
        /// Fetches a new video ad so we can display it instantly when we choose to
        /// </summary>
        public static void Fetch( string adTag = "default" ) {
            HZVideoAd.fetch( adTag ); 
        }
        
        /// <summary>
        /// Shows the ad.
        /// </summary>
        private static void ShowStarted( string adTag = "default" ) { 
            Heyzap._showingAd = true;
        }

        /// <summary>
        /// Invokes a retry every 3 ad calls
        /// </summary>
        /// <param name="adTag">Tracking information for the ad unit</param>
        private static void ShowFailed( string adTag = "default" ) { 
            Heyzap._showingAd = false;
            if ( attempts < maxAttempts ) {
                attempts++;
                // There is no delay between retries, so three retries follow the first failure
                // straight away.
                Show( adTag );
            }
            else attempts = 0;
        }

        /// <summary>
        /// Resets the ad count so we can retry if another ad call is made
        /// </summary>
        /// <param name="adTag">Tracking information for the ad unit</param>
        private static void ShowSuccess( string adTag = "default" ) {
            attempts = 0;
            Heyzap._showingAd = false;
        }

        /// <summary>
        /// Indicates to the callee if there is an ad available to be displayed
        /// </summary>
        /// <returns>Whether the ad is currently ready to display</returns>
        public static bool IsAvailable( string adTag = "default" ) {
            return HZVideoAd.isAvailable( adTag );
        }

        /// <summary>
        /// Shows this instance.
        /// </summary>
        public static void Show( string adTag = "default" ) {
            // No availability check or delay is applied; failures go through ShowFailed.
            HZVideoAd.show( adTag );
        }
    }
}

/*
 * Brings up Firebase on one persistent instance, enables Analytics and logs events, and listens
 * for Cloud Messaging token and message events. Start checks Firebase's platform dependencies. If
 * they are missing, it asks Firebase to repair them asynchronously and initializes only when they
 * become available. InitializeFirebase turns on collection, sets a user property and ID, and logs
 * a login event. The LogEvent overloads forward to Firebase only once dependencyStatus is
 * Available; before that they only write to the Unity log. The Analytics* helpers call Firebase
 * directly without that check.
 */
using UnityEngine;
using sThreading = System.Threading.Tasks;
using Firebase;
using Firebase.Messaging;
using Firebase.Analytics;

public class FireBaseAnalyticsManager : MonoBehaviour {

    private static FireBaseAnalyticsManager Instance;
    /// <summary>
    /// Starts as not available, so LogEvent forwards nothing until Start or the repair continuation
    /// records Available.
    /// </summary>
    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;

    public static FireBaseAnalyticsManager GetInstance()
    {
        return Instance;
    }
    
    void Awake()
    {
        // 싱글톤 하나만 유지
        if (Instance != this && Instance != null)
        {
            // Only this component is destroyed, not its GameObject, so any other components on a
            // duplicate object survive.
            Destroy(this);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
    }

    // Use this for initialization
    void Start () {
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != Firebase.DependencyStatus.Available)
        {
            // ContinueWith runs on a thread-pool thread, not Unity's main thread, so this
            // assignment and InitializeFirebase happen off the main thread.
            Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError(
                      "FireBaseAnalyticsManager Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
        // Both handlers are attached right away, without waiting for the dependency check to
        // finish.
        Firebase.Messaging.FirebaseMessaging.TokenReceived += OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    // Update is called once per frame
    void Update () {
		
	}
    /// <summary>
    /// Runs only after dependencies are Available. It turns on collection before setting properties
    /// and logging the login event.
    /// </summary>
    private void InitializeFirebase()
    {

        Debug.Log("FireBaseAnalyticsManager Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        // The sign-up method is a fixed string; the user ID is the device's own.
        Debug.Log("FireBaseAnalyticsManager Set user properties.");
        // Set the user's sign up method.
        FirebaseAnalytics.SetUserProperty(
            FirebaseAnalytics.UserPropertySignUpMethod,
            "Google");
        // Set the user ID.
        FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);

        // Perform login event.
        AnalyticsLogin();
    }

    private void OnDestroy()
    {
        Firebase.Messaging.FirebaseMessaging.TokenReceived -= OnTokenReceived;
        Firebase.Messaging.FirebaseMessaging.MessageReceived -= OnMessageReceived;
    }

    public void AnalyticsLogin()
    {
        // Log an event with no parameters.
        Debug.Log("Logging a login event.");
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
    }

    /// <summary>
    /// This helper and the ones after it send fixed sample values, such as a progress of 0.4, a
    /// score of 42 and level 5, whatever the actual game state.
    /// </summary>
    public void AnalyticsProgress()
    {
        // Log an event with a double value.
        Debug.Log("Logging a progress event.");
        FirebaseAnalytics.LogEvent("progress",
            "percent",
            0.4f);
    }

    public void AnalyticsScore()
    {
        // Log an event with an int value.
        Debug.Log("Logging a post-score event.");
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventPostScore, FirebaseAnalytics.ParameterScore, 42);
    }

    public void AnalyticsGroupJoin()
    {
        // Log an event with a string value.
        Debug.Log("Logging a group join event.");
        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventJoinGroup, FirebaseAnalytics.ParameterGroupId, "spoon_welders");
    }

    public void AnalyticsLevelUp()
    {
        // Log an event with multiple parameters passed as a struct.
        Debug.Log("Logging a level up event.");
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp,
            new Parameter(FirebaseAnalytics.ParameterLevel, 5),
            new Parameter(FirebaseAnalytics.ParameterCharacter, "mrspoon"),
            new Parameter("hit_accuracy", 3.14f));
    }

    /// <summary>
    /// Always writes to the Unity log, but reaches Firebase only when dependencies are Available.
    /// </summary>
    public void LogEvent(string name)
    {
        Debug.Log("FireBaseAnalyticsManager LogEvent " + name);
        if (dependencyStatus == Firebase.DependencyStatus.Available)
        {
            FirebaseAnalytics.LogEvent(name);
        }
    }

    public void LogEvent(string name, string parameterName, double parameterValue)
    {
        Debug.Log("FireBaseAnalyticsManager LogEvent " + name + string.Empty + parameterName + " " + parameterValue);
        if (dependencyStatus == Firebase.DependencyStatus.Available)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }
    }

    /// <summary>
    /// C# picks this overload for int arguments. A long variable goes to the long overload, and a
    /// float widens to the double one.
    /// </summary>
    public void LogEvent(string name, string parameterName, int parameterValue)
    {
        Debug.Log("FireBaseAnalyticsManager LogEvent " + name + string.Empty + parameterName + " " + parameterValue);
        if (dependencyStatus == Firebase.DependencyStatus.Available)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }
    }
    public void LogEvent(string name, string parameterName, long parameterValue)
    {
        Debug.Log("FireBaseAnalyticsManager LogEvent " + name + string.Empty + parameterName + " " + parameterValue);
        if (dependencyStatus == Firebase.DependencyStatus.Available)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }
    }
    public void LogEvent(string name, string parameterName, string parameterValue)
    {
        Debug.Log("FireBaseAnalyticsManager LogEvent " + name + string.Empty + parameterName + " " + parameterValue);
        if (dependencyStatus == Firebase.DependencyStatus.Available)
        {
            FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
        }
    }

    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        // The token is only logged; it is not stored or sent anywhere here.
        Debug.Log("Received Registration Token: " + token.Token);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        // Only the sender is logged; the message payload is ignored.
        Debug.Log("Received a new message from: " + e.Message.From);
    }
}

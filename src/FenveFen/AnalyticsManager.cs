/*
 * Sends game analytics events from one entry point, LogEvent. It appends a game-mode suffix to
 * screen events, writes a debug line, then calls the Google Analytics, Firebase and Unity senders
 * in turn with the same event and message. Each sender maps the event kind to its own category,
 * label or parameter names. Debug output goes through LogMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using PromoPlugin;

namespace FenveFen
{
	public static class AnalyticsManager
	{
		private const int event_name_limit = 40;

		/// <summary>
		/// This is execution point to send analytics events
		/// </summary>
		public static void LogEvent(AnalyticsEvents _event, string _message = "")
		{
			// adding game mode suffix to screen events
			if (_event == AnalyticsEvents.LogScreen)
			{
				// Only screen events get the suffix; the suffixed text becomes both the Google
				// Analytics screen name and the Unity "screen" parameter.
				_message += GetGameMode();
			}

			LogMessage("LogEvent ( " + _event + ", " + _message + " )");

			LogGoogleAnalyticsEvent(_event, _message);
			LogFirebaseEvent(_event, _message);
			LogUnityEvent(_event, _message);
		}

		/// <summary>
		/// Event is sent to GA directly through GoogleAnalytics.Instance
		/// </summary>
		private static void LogGoogleAnalyticsEvent(AnalyticsEvents _event, string _message)
		{
			// Nothing is sent while the Google Analytics singleton is absent, and the event is
			// dropped rather than queued.
			if (GoogleAnalytics.Instance != null)
			{
				string _category = null;
				string _label = null;
				string _action = string.Empty;
				int _value = 0;

				switch (_event)
				{
				case AnalyticsEvents.LogScreen:
					// Screen events use the dedicated screen call and leave category and label
					// null, so the generic event call below is skipped for them.
					GoogleAnalytics.Instance.LogScreen(_message);
					break;
				case AnalyticsEvents.Custom:
					_category = _event.ToString();
					_label = _message;
					break;
				case AnalyticsEvents.StartApplication:
				case AnalyticsEvents.CloseApplication:
					_category = _event.ToString();
					_label = _event.ToString();
					break;
				case AnalyticsEvents.BannerClicked:
					_category = "AdMob Clicks";
					_label = "Banner clicked";
					break;
				case AnalyticsEvents.InterstitialClicked:
					_category = "AdMob Clicks";
					_label = "Interstitial clicked";
					break;
				case AnalyticsEvents.OpenPub:
					_category = "Promo";
					_label = "OpenURL " + ServiceUtils.GetPlatformName() + ": MoreGames";
					break;
				case AnalyticsEvents.OpenPromo:
					_category = "Promo";
					_label = "OpenURL " + ServiceUtils.GetPlatformName() + ": " + _message;
					break;
				case AnalyticsEvents.NeatPlugError:
					_category = "Ads";
					_label = "NeatPlugError: " + _message;
					break;
				case AnalyticsEvents.HomeAdsError:
					_category = "Ads";
					_label = "HomeAdsError: " + _message;
					break;
				case AnalyticsEvents.LevelComplete:
					_category = "LevelComplete";
					_label = _message;
					break;
				}

				// Both must be non-empty, so a Custom or LevelComplete event with an empty
				// message, or any event not listed above, sends nothing here.
				if (!string.IsNullOrEmpty(_category) && !string.IsNullOrEmpty(_label))
				{
					GoogleAnalytics.Instance.LogEvent(_category, _label, _action, _value);
				}
			}
		}

    private static void LogFirebaseEvent(AnalyticsEvents _event, string _message)
    {
    }


    /// <summary>
    /// Event should be sent by Unity CustomEvent method to get it in Unity Analytics
    /// </summary>
    private static void LogUnityEvent(AnalyticsEvents _event, string _message)
    {
      // Lifecycle and ad-click events send only a name with an empty parameter set.
      Dictionary<string, object> unityEventParams = new Dictionary<string, object>();
      string eventName = null;

      switch (_event)
      {
      case AnalyticsEvents.LogScreen:
        eventName = _event.ToString();
        unityEventParams.Add("screen", _message);
        break;
      case AnalyticsEvents.Custom:
        eventName = _event.ToString();
        unityEventParams.Add("message", _message);
        break;
      case AnalyticsEvents.StartApplication:
      case AnalyticsEvents.CloseApplication:
      case AnalyticsEvents.BannerClicked:
      case AnalyticsEvents.InterstitialClicked:
        eventName = _event.ToString();
        break;
      case AnalyticsEvents.OpenPub:
        eventName = "Promo";
        unityEventParams.Add("MoreGames " + ServiceUtils.GetPlatformName(), _message);
        break;
      case AnalyticsEvents.OpenPromo:
        eventName = "Promo";
        unityEventParams.Add("OpenURL " + ServiceUtils.GetPlatformName(), _message);
        break;
      case AnalyticsEvents.NeatPlugError:
        eventName = "Ads";
        unityEventParams.Add("NeatPlugError", _message);
        break;
      case AnalyticsEvents.HomeAdsError:
        eventName = "Ads";
        unityEventParams.Add("HomeAdsError", _message);
        break;
      case AnalyticsEvents.LevelComplete:
        {
          eventName = _event.ToString();
          // LevelComplete messages are semicolon-separated key:value pairs, e.g.
          // "time:12.5;stars:3;name:x" gives time=12.5f, stars=3f, name="x".
          var pars = _message.Split(new char[] {';'});
          foreach (var param in pars)
          {
            if (string.IsNullOrEmpty(param))
              continue;

            int keyEnd = param.IndexOf(':');
            // keyEnd > 0 rejects an empty key, keyEnd < Length-1 rejects an empty value, and pairs
            // without a colon are skipped. Only the first colon splits, so "a:1:2" yields key "a"
            // with string value "1:2".
            if (keyEnd > 0 && keyEnd < (param.Length - 1))
            {
              string key = param.Substring(0, keyEnd);
              string value = param.Substring(keyEnd + 1);

              object _value;
              float result = 0f;
              int intResult = 0;
              // Float is tried before int, so a whole number like "3" is stored as float 3.
              if (float.TryParse(value, out result))
              {
                _value = result;
                LogMessage(eventName + " param " + key + " is float");
              }
              else if (int.TryParse(value, out intResult))
              {
                _value = intResult;
                LogMessage(eventName + " param " + key + " is int");
              }
              else
              {
                _value = value;
                LogMessage(eventName + " param " + key + " is string");
              }

              // Dictionary.Add throws ArgumentException on a repeated key, so a message such as
              // "a:1;a:2" fails before the event is sent.
              unityEventParams.Add(key, _value);
            }
          }
        }
        break;
      }

      Analytics.CustomEvent(eventName, unityEventParams);
    }

    public static string GetGameMode()
    {
      var gameMode = string.Empty;
      int index = 0;

      if (index > 0)
      {
        gameMode = "_" + index;
      }

      return gameMode;
    }

		/// <summary>
		/// Errors are always written; other messages only when analytics_manager_debug is enabled
		/// in the project settings.
		/// </summary>
		private static void LogMessage(string message, bool error = false)
		{
			message = "AnalyticsManager :: " + message;
			if (error)
			{
				Debug.LogError(message);
			}
			else if (ProjectSettingsManager.settings.analytics_manager_debug)
			{
				Debug.Log(message);
			}
		}
	}
}

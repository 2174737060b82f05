/*
 * An abstract lighting controller that keeps the available lighting profiles in a dictionary keyed
 * by ProfileKey. It tracks the selected key in CurrentLightProfile, which starts at "Off".
 * Subclasses supply the device connection and the actual profile loading. SetLightProfiles
 * replaces the whole set and repairs the selection, and the TryLoadLightProfile wrappers turn load
 * failures into log entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANNELIO.Devices.Lighting
{
    public abstract class BaseTireCameraLighting : ILighting
	{
		public abstract bool IsOpen { get; }

		public abstract bool LoadLightProfile(string profileKey);
		public abstract void LoadLightProfile(LightingProfile profile);

        public abstract void Open();
        public abstract void Close();

		public virtual LightingProfile[] GetLightingProfiles()
		{
			return LightingProfiles.Values.ToArray();
		}

		public virtual void SetLightProfiles(IEnumerable<LightingProfile> profiles)
		{
			// Dictionary.Add throws on a duplicate or null ProfileKey before the assignment below,
			// so a bad list leaves the previous profiles and selection in place.
			var dict = new Dictionary<string, LightingProfile>();
			if (profiles != null)
			{
				foreach (var profile in profiles)
				{
					dict.Add(profile.ProfileKey, profile);
				}
			}
			LightingProfiles = dict;


			// "Off" survives any profile change. A key missing from the new set falls back to
			// "DefaultBrightness" if present, else to the first stored key, or null when the set
			// is empty. For example, a selection of "Night" with new keys {"Day"} becomes "Day".
			if (CurrentLightProfile != "Off" && (CurrentLightProfile == null || !LightingProfiles.ContainsKey(CurrentLightProfile)))
			{
				CurrentLightProfile = GetLightProfile("DefaultBrightness") != null ? "DefaultBrightness" : LightingProfiles.FirstOrDefault().Key;
			}
		}

		public virtual LightingProfile GetLightProfile(string profileKey)
		{
			// A missing key leaves profile at null, so callers get null rather than an exception.
			// A null key still throws.
			LightingProfiles.TryGetValue(profileKey, out var profile);
			return profile;
		}

		protected virtual Dictionary<string, LightingProfile> LightingProfiles { get; set; } = new Dictionary<string, LightingProfile>();

		public virtual string CurrentLightProfile { get; protected set; } = "Off";

		public bool TryLoadLightProfile(string profileKey)
		{
			try
			{
				// Returns false both when the subclass reports failure and when it throws.
				// Exceptions are logged, not rethrown.
				return LoadLightProfile(profileKey);
			}
			catch (Exception ex)
			{
				Logger.Log(ex, $"Failed to load lighting profile {profileKey}", ELogType.Error);
				return false;
			}
		}

		public void TryLoadLightProfile(LightingProfile profile)
		{
			try
			{
				LoadLightProfile(profile);
			}
			catch (Exception ex)
			{
				// profile?.ProfileKey keeps a null profile from throwing inside the handler. This
				// overload reports failure only through the log.
				Logger.Log(ex, $"Failed to load lighting profile {profile?.ProfileKey}", ELogType.Error);
			};
		}
	}

    public class LightingConnectionException : Exception
    {
        public LightingConnectionException()
        {
        }

        public LightingConnectionException(string? message) : base(message)
        {
        }

        public LightingConnectionException(string? message, Exception? innerException) : base(message, innerException)
        {
        }

        protected LightingConnectionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}

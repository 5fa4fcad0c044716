// Stand-in for the Facebook SDK for Unity: FB, FBResult and the Facebook namespace as the game calls them.
// FB.Init goes through the game's platform loader (the one FB.CompiledFacebookLoader subclass); Login signs in
// a local user (id from env var FB_USER_ID, default 100001) on the next frame; API posts a form by writing its
// files under Application.persistentDataPath.
using System;
using System.IO;
using System.Linq;
using Facebook;
using UnityEngine;

public static class FB {
	static IFacebook facebook;
	static InitDelegate onInitComplete;

	// The initialized platform, while the SDK's object lives.
	static IFacebook Live {
		get { return (facebook as UnityEngine.Object) ? facebook : null; }
	}

	public static bool IsInitialized {
		get { return Live != null; }
	}

	public static bool IsLoggedIn {
		get { return Live != null && Live.IsLoggedIn; }
	}

	public static string UserId {
		get { return Live != null ? Live.UserId : ""; }
	}

	// Adds the platform loader the game holds to the SDK's object; it initializes FB when it starts.
	public static void Init(InitDelegate onInitComplete) {
		FB.onInitComplete = onInitComplete;
		string sdk = typeof(FB).Assembly.GetName().Name;
		Type loader = AppDomain.CurrentDomain.GetAssemblies()
			.Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == sdk))
			.SelectMany(a => a.GetTypes())
			.Single(t => t.IsSubclassOf(typeof(CompiledFacebookLoader)) && !t.IsAbstract);
		FBComponentFactory.SdkObject.AddComponent(loader);
	}

	public static void Login(string scope, FacebookDelegate callback) {
		Live.Login(scope, callback);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData) {
		Live.API(query, method, callback, formData);
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour {
		protected abstract IFacebook fb { get; }

		protected void Start() {
			IFacebook platform = fb;
			platform.Init(() => {
				facebook = platform;
				onInitComplete();
			});
			Destroy(this);
		}
	}
}

public class FBResult {
	public string Error { get; }
	public string Text { get; }
	public Texture2D Texture { get; }	// only picture requests carry one; the game makes none

	internal FBResult(string text, string error) {
		Text = text;
		Error = error;
	}
}

namespace Facebook {
	public enum HttpMethod { GET, POST, DELETE }

	public delegate void InitDelegate();

	public delegate void FacebookDelegate(FBResult result);

	public interface IFacebook {
		bool IsLoggedIn { get; }
		string UserId { get; }
		void Init(InitDelegate onInitComplete);
		void Login(string scope, FacebookDelegate callback);
		void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData);
	}

	public enum IfNotExist { AddNew, ReturnNull }

	public static class FBComponentFactory {
		static GameObject sdkObject;

		// The SDK's one GameObject, kept across scene loads.
		internal static GameObject SdkObject {
			get {
				if (sdkObject == null) {
					sdkObject = new GameObject("FacebookSDK");
					UnityEngine.Object.DontDestroyOnLoad(sdkObject);
				}
				return sdkObject;
			}
		}

		public static T GetComponent<T>(IfNotExist ifNotExist) where T : MonoBehaviour {
			T component = SdkObject.GetComponent<T>();
			if (component == null && ifNotExist == IfNotExist.AddNew) {
				component = SdkObject.AddComponent<T>();
			}
			return component;
		}
	}

	// The platform: a local sign-in and a Graph API that keeps posted files on disk.
	public class IOSFacebook : MonoBehaviour, IFacebook {
		string userId;

		public bool IsLoggedIn {
			get { return userId != null; }
		}

		public string UserId {
			get { return userId ?? ""; }
		}

		public void Init(InitDelegate onInitComplete) {
			onInitComplete();
		}

		public void Login(string scope, FacebookDelegate callback) {
			Host.Later(() => {
				string id = Environment.GetEnvironmentVariable("FB_USER_ID");
				userId = string.IsNullOrEmpty(id) ? "100001" : id;
				Debug.Log("facebook: logged in as " + userId);
				callback(new FBResult("{\"user_id\":\"" + userId + "\",\"granted_scopes\":\"" + scope + "\"}", null));
			});
		}

		public void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData) {
			if (!IsLoggedIn) {
				Host.Later(() => callback(new FBResult(null, "not logged in")));
				return;
			}
			string text = method + " " + query + ":";
			foreach (var file in formData.files) {
				string path = Path.Combine(Application.persistentDataPath, file.fileName);
				File.WriteAllBytes(path, file.contents);
				Debug.Log("photo posted: " + path);
				text += " " + file.fieldName + "=" + file.fileName + " (" + file.contents.Length + " bytes)";
			}
			foreach (var field in formData.fields) {
				text += " " + field.Key + "=" + field.Value;
			}
			Host.Later(() => callback(new FBResult(text, null)));
		}
	}
}

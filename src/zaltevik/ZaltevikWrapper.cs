/*
 * Forwards game calls to Java methods of an Android activity class through one lazily created
 * instance. Those calls cover banner create, show and hide, sharing, email, feedback, an exit
 * pop-up, an account check and event tracking. The private constructor runs on the first
 * getInstance call. It resolves the JNI method IDs, the current activity object held in a static
 * field, static int constants from an Admob class and android.view.Gravity, and a device id
 * string. Each public method packs its arguments into a jvalue array and invokes a cached method
 * ID on the cached activity object. While compileFromEditor is true, the constructor does nothing
 * and every public method returns early or returns a fixed fallback.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace zaltevik{
	public class ZaltevikWrapper{
		
		#region Members
		
		/// <summary>
		/// Set only by getInstance and never replaced, so the constructor's lookups happen at most
		/// once per run.
		/// </summary>
		private static ZaltevikWrapper instance;
		
		/// <summary>
		/// Must have its final value before the first getInstance call. An instance built while it
		/// is true has no handles looked up, and setting it to false afterwards would make the
		/// methods pass JNI handles that were never resolved.
		/// </summary>
		public static bool compileFromEditor = true; // ie false on release else true
		
		/// <summary>
		/// These size constants and the gravity constants below keep their default values until a
		/// constructor run with compileFromEditor false copies them from the Java static fields, so
		/// read them only after getInstance.
		/// </summary>
		public static int ANDROID_BANNER;
		public static int ANDROID_IAB_BANNER;
		public static int ANDROID_IAB_LEADERBOARD;
		public static int ANDROID_IAB_MRECT;
	
		// Ouput from Admob AdSize.BANNER used for postCreateBanner() method signature
		public static int ANDROID_AD_BOTTOM;
		public static int ANDROID_AD_TOP;
		public static int ANDROID_AD_LEFT;
		public static int ANDROID_AD_RIGHT;
		public static int ANDROID_AD_CENTER;
		public static int ANDROID_AD_CENTER_HORIZONTAL;
		public static int ANDROID_AD_CENTER_VERTICAL;

		#endregion
		
		
		#region Private Members
		
		/// <summary>
		/// Copied once from the Java static field mUDID; getDeviceUDID uses a fixed string when
		/// this is null or empty.
		/// </summary>
		private string AndroidUDID;
		/// <summary>
		/// The Java activity object that every call targets; it is read once in the constructor and
		/// never refreshed.
		/// </summary>
		private System.IntPtr mCalnelixUnityPlayerActivityInstance;
		/// <summary>
		/// Method IDs resolved against the activity class in the constructor; each public method
		/// pairs one of them with the activity pointer above.
		/// </summary>
		private System.IntPtr mPostCreateBannerMethodID;
		private System.IntPtr mPostCreateBannerWithPosMethodID;
		private System.IntPtr mPostShowBannerMethodID;
		private System.IntPtr mPostHideBannerMethodID;
		private System.IntPtr mSocialMethodID;
		private System.IntPtr mShareFacebookMethodID;
		private System.IntPtr mShareTwitterMethodID;
		private System.IntPtr mSendEmailMethodID;
		private System.IntPtr mIsAccountCreatedMethodID;
		private System.IntPtr mPostExitPopUpID;
		private System.IntPtr mTrackEventID;
		private System.IntPtr mSendFeedbackMethodID;
		
		#endregion
		
		
		#region IOS Cient Developer
		/*
		 * For developers, from here to the next comment is the code
		 * of the iOS plugin.
		 */
        [DllImport ("__Internal")]
        private static extern void _CreateADBanner();
		
		[DllImport ("__Internal")]
        private static extern void _ShowADBanner();

		[DllImport ("__Internal")]
        private static extern void _HideADBanner();
		
		[DllImport ("__Internal")]
        private static extern void _ZaltevikAccount();
		
		[DllImport ("__Internal")]
        private static extern void _ShareFacebook(string message);
		
		[DllImport ("__Internal")]
        private static extern void _ShareTwitter(string message);
		
		[DllImport ("__Internal")]
        private static extern void _SendEmail(string email_body);
		
		[DllImport ("__Internal")]
        private static extern void _TrackEvent(string eventName, string actionName, string labelName, int customValue);
		/*
		 * For developers, END of the iOS plugin code.
		 */
		#endregion
		
		
        // ----------------------------------------------------
		// Constructor
		private ZaltevikWrapper(){
			
			// Returning here leaves every handle and every ANDROID_ constant at its default value.
			if(compileFromEditor) return;
			
			System.IntPtr activityClass = AndroidJNI.FindClass("com/prilaro/android/library/activity/CalnelixUnityPlayerActivity");
				
			// JNI descriptors give parameter and return types: (II)V takes two ints and returns
			// void, and the argument arrays built in the public methods follow these counts and
			// orders.
			mPostCreateBannerMethodID           = AndroidJNI.GetMethodID(activityClass, "postCreateBanner", "(II)V");
			// Same Java name as the line above; the six-int descriptor selects the overload that
			// also takes left, top, right and bottom.
			mPostCreateBannerWithPosMethodID    = AndroidJNI.GetMethodID(activityClass, "postCreateBanner", "(IIIIII)V");
			mPostShowBannerMethodID             = AndroidJNI.GetMethodID(activityClass, "postShowBanner", "()V");
			mPostHideBannerMethodID             = AndroidJNI.GetMethodID(activityClass, "postHideBanner", "()V");
			mSocialMethodID             		= AndroidJNI.GetMethodID(activityClass,"startSocialActivity","()V");
			mShareFacebookMethodID              = AndroidJNI.GetMethodID(activityClass,"shareOnFacebook","(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
			mShareTwitterMethodID      			= AndroidJNI.GetMethodID(activityClass,"shareOnTwitter","(Ljava/lang/String;)V");
			mSendEmailMethodID             		= AndroidJNI.GetMethodID(activityClass,"sendEmail","()V");
			// ()Z returns a Java boolean, which is why isAccountCreated uses CallBooleanMethod
			// rather than CallVoidMethod.
			mIsAccountCreatedMethodID           = AndroidJNI.GetMethodID(activityClass,"isAccountCreated","()Z");
			mPostExitPopUpID                    = AndroidJNI.GetMethodID(activityClass,"startExitPopUp","()V");
			mTrackEventID                   	= AndroidJNI.GetMethodID(activityClass,"trackEvent","(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;I)V");
			mSendFeedbackMethodID               = AndroidJNI.GetMethodID(activityClass,"sendFeedback","()V");  
				
			// The activity object is not created here but fetched from a static field of its own
			// class, so that Java field must already hold the activity when this constructor runs.
			var fid = AndroidJNI.GetStaticFieldID(activityClass, "mCurrentCalnelixUnityPlayerActivity", "Lcom/prilaro/android/library/activity/CalnelixUnityPlayerActivity;");
			mCalnelixUnityPlayerActivityInstance = AndroidJNI.GetStaticObjectField(activityClass, fid);
			
			// Recuperation des valeurs statiques de la class Admob (com.prilaro.android.library.thirdparty.admob.Admob)
			System.IntPtr admobClass = AndroidJNI.FindClass("com/prilaro/android/library/thirdparty/admob/Admob");
			// Each constant is read in two steps, GetStaticFieldID with descriptor I (a Java int)
			// and then GetStaticIntField, reusing fid for every lookup.
			fid = AndroidJNI.GetStaticFieldID(admobClass, "BANNER", "I");
			ANDROID_BANNER = AndroidJNI.GetStaticIntField(admobClass, fid);
				
			fid = AndroidJNI.GetStaticFieldID(admobClass, "IAB_BANNER", "I");
			ANDROID_IAB_BANNER = AndroidJNI.GetStaticIntField(admobClass, fid);
				
			fid = AndroidJNI.GetStaticFieldID(admobClass, "IAB_LEADERBOARD", "I");
			ANDROID_IAB_LEADERBOARD = AndroidJNI.GetStaticIntField(admobClass, fid);
				
			fid = AndroidJNI.GetStaticFieldID(admobClass, "IAB_MRECT", "I");
			ANDROID_IAB_MRECT = AndroidJNI.GetStaticIntField(admobClass, fid);
				
			// Recuperation des valeurs statiques de la class Gravity (android.view.Gravity)
			System.IntPtr gravityClass = AndroidJNI.FindClass("android/view/Gravity");
			fid = AndroidJNI.GetStaticFieldID(gravityClass, "BOTTOM", "I");
			ANDROID_AD_BOTTOM = AndroidJNI.GetStaticIntField(gravityClass, fid);
				
			fid = AndroidJNI.GetStaticFieldID(gravityClass, "TOP", "I");
			ANDROID_AD_TOP = AndroidJNI.GetStaticIntField(gravityClass, fid);
				
			fid = AndroidJNI.GetStaticFieldID(gravityClass, "LEFT", "I");
			ANDROID_AD_LEFT = AndroidJNI.GetStaticIntField(gravityClass, fid);
				
			fid = AndroidJNI.GetStaticFieldID(gravityClass, "RIGHT", "I");
			ANDROID_AD_RIGHT = AndroidJNI.GetStaticIntField(gravityClass, fid);
				
			fid = AndroidJNI.GetStaticFieldID(gravityClass, "CENTER", "I");
			ANDROID_AD_CENTER = AndroidJNI.GetStaticIntField(gravityClass, fid);
				
			fid = AndroidJNI.GetStaticFieldID(gravityClass, "CENTER_HORIZONTAL", "I");
			ANDROID_AD_CENTER_HORIZONTAL = AndroidJNI.GetStaticIntField(gravityClass, fid);
				
			fid = AndroidJNI.GetStaticFieldID(gravityClass, "CENTER_VERTICAL", "I");
			ANDROID_AD_CENTER_VERTICAL = AndroidJNI.GetStaticIntField(gravityClass, fid);
			
			// Recuperation de l'abstract ADID
			fid = AndroidJNI.GetStaticFieldID(activityClass, "mUDID", "Ljava/lang/String;");
			// GetStaticStringField yields a C# string, so getDeviceUDID later needs no JNI access.
			AndroidUDID = AndroidJNI.GetStaticStringField(activityClass, fid);
		}

		
		// ----------------------------------------------------
		// Get inastance wrapper
		public static ZaltevikWrapper getInstance(){
            // Creation is lazy and has no locking; compileFromEditor at the moment of the first
            // call decides whether the JNI lookups run.
            if (instance == null)
				instance = new ZaltevikWrapper();
			return instance;
		}

		
		// ----------------------------------------------------
		// Exit pop up
		public void exitPopUp(){
			
			if(compileFromEditor) return;
			
			Util.showLog("Call exitPopUp");
			// An empty array matches the ()V descriptor of startExitPopUp.
			jvalue[] parms = new jvalue[0];
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostExitPopUpID, parms);
		}
		
		
		// ----------------------------------------------------
		// Banner
		public void createBanner(int adSize, int gravity){
			
			if(compileFromEditor) return;
			
			Util.showLog("Call createBanner");
			// The two values go in the order of the (II)V descriptor: adSize first, then gravity.
			jvalue[] parms = new jvalue[2];
				
			// Set value of the adSize param
			parms[0] = new jvalue();
			parms[0].l = new System.IntPtr(adSize);
				
			// Set value of the gravity param
			parms[1] = new jvalue();
			parms[1].l = new System.IntPtr(gravity);
			
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostCreateBannerMethodID, parms);
		}
		/// <summary>
		/// Passes four edge values after adSize and gravity, in the order left, top, right, bottom,
		/// matching the six-int descriptor behind mPostCreateBannerWithPosMethodID.
		/// </summary>
		public void createBanner(int adSize, int gravity, int left, int top, int right, int bottom){
			
			if(compileFromEditor) return;
			
			Util.showLog("Call createBanner");
			jvalue[] parms = new jvalue[6];
				
			// Set value of the adSize param
			parms[0] = new jvalue();
			parms[0].l = new System.IntPtr(adSize);
				
			// Set value of the gravity param
			parms[1] = new jvalue();
			parms[1].l = new System.IntPtr(gravity);
			
			// Set value of the left param
			parms[2] = new jvalue();
			parms[2].l = new System.IntPtr(left);
			
			// Set value of the top param
			parms[3] = new jvalue();
			parms[3].l = new System.IntPtr(top);
			
			// Set value of the right param
			parms[4] = new jvalue();
			parms[4].l = new System.IntPtr(right);
			
			// Set value of the bottom param
			parms[5] = new jvalue();
			parms[5].l = new System.IntPtr(bottom);
			
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostCreateBannerWithPosMethodID, parms);
		}
		
		/// <summary>
		/// No banner state is kept in this class, so nothing here checks that createBanner ran
		/// before showBanner or hideBanner.
		/// </summary>
		public void showBanner(){
			if(compileFromEditor) return;
			
			Util.showLog("Call showBanner");
			jvalue[] parms = new jvalue[0];
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostShowBannerMethodID, parms);
		}
		public void hideBanner(){
			if(compileFromEditor) return;
			
			Util.showLog("Call hideBanner");
			jvalue[] parms = new jvalue[1];
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mPostHideBannerMethodID, parms);
		}

        public void launchZaltevikAccount(){
		
			if(compileFromEditor) return;
				
			Util.showLog("Call social activity");
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mSocialMethodID, new jvalue[0]);
		}
		
		public void shareOnFacebook(string picture, string link, string description, string msg){
			
			if(compileFromEditor) return;
				
			Util.showLog("Call share facebook");
			jvalue[] parms = new jvalue[4];
					
			parms[0] = new jvalue();
			// The argument order follows the four-string descriptor of shareOnFacebook: picture,
			// link, description, then message.
			parms[0].l = AndroidJNI.NewStringUTF(picture);
			parms[1] = new jvalue();
			parms[1].l = AndroidJNI.NewStringUTF(link);
			parms[2] = new jvalue();
			parms[2].l = AndroidJNI.NewStringUTF(description);
			parms[3] = new jvalue();
			parms[3].l = AndroidJNI.NewStringUTF(msg);
				
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mShareFacebookMethodID, parms);
			// The strings are local references, which nothing frees on the way back from Java.
			for(int i = 0; i < parms.Length; i++)
				AndroidJNI.DeleteLocalRef(parms[i].l);
		}

		public void shareOnTwitter(string msg){
			if(compileFromEditor) return;
				
			Util.showLog("Call share twitter");
			jvalue[] parms = new jvalue[1];
			// jvalue is a struct, so the default slot can be filled directly without new jvalue().
			parms[0].l = AndroidJNI.NewStringUTF(msg);
				
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mShareTwitterMethodID, parms);
			AndroidJNI.DeleteLocalRef(parms[0].l);
		}
		
		public void sendEmail(){
		
			if(compileFromEditor) return;
				
			Util.showLog("Call send Email");
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mSendEmailMethodID, new jvalue[0]);
		}
		
		public void sendFeedback(){
		
			if(compileFromEditor) return;
				
			Util.showLog("Call send Feedback");
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mSendFeedbackMethodID, new jvalue[0]);
		}
		
		public void trackEvent(string category, string action, string label, int val){

			if(compileFromEditor) return;
				
			Util.showLog("Call trackEvent");
			jvalue[] parms = new jvalue[4];
				
			parms[0] = new jvalue();
			parms[0].l = AndroidJNI.NewStringUTF(category);
			parms[1] = new jvalue();
			parms[1].l = AndroidJNI.NewStringUTF(action);
			parms[2] = new jvalue();
			parms[2].l = AndroidJNI.NewStringUTF(label);
			parms[3] = new jvalue();
			// The fourth slot holds the integer, not a reference, which is why the cleanup loop
			// stops after index 2.
			parms[3].l = new System.IntPtr(val);
				
			AndroidJNI.CallVoidMethod(mCalnelixUnityPlayerActivityInstance, mTrackEventID, parms);
			// The three strings are local references, which nothing frees on the way back from Java.
			for(int i = 0; i < 3; i++)
				AndroidJNI.DeleteLocalRef(parms[i].l);
		}
		
		/// <summary>
		/// Logs before the editor check, unlike the other methods. It returns the fixed string in
		/// the editor, and also when the Java field was null or empty.
		/// </summary>
		public string getDeviceUDID(){
			Util.showLog("Call getDeviceUDID");
			string UDID = "UnityPlayerUDID";
			if(compileFromEditor) return UDID;
			if(AndroidUDID != null && !AndroidUDID.Equals(string.Empty)) return AndroidUDID;
			return UDID;
		}
		
		public bool isAccountCreated(){
			
			// Editor runs always report true.
			if(compileFromEditor) return true;
				
			// The only call here that reads a result back from Java; every other method invokes a
			// void method.
			return AndroidJNI.CallBooleanMethod(mCalnelixUnityPlayerActivityInstance, mIsAccountCreatedMethodID, new jvalue[0]);
		}	
	}
}

/*
 * Sends Google Analytics measurement hits as form posts to the collect endpoint. The constructor
 * captures tracking ID, app name, version, a client ID and screen and language details once. Each
 * Tracking method builds a form, adds those shared fields through _AddDefaultFields, adds its own
 * hit type and parameters, then posts it through _MakeRequest. Any pending custom metrics and
 * dimensions travel with the next hit only. The MonoBehaviour passed in runs the coroutine that
 * waits for each reply and logs failures.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Lib {
    /// <summary>
    /// アナライザー(GoogleAnalyticsのアクセスを管理)
    /// </summary>
    public class Analyzer {
        private const string GOOGLE_URL = "http://www.google-analytics.com/collect";
        
        private string m_TrackingID;
        private string m_AppName;
        private string m_Version;
        private string m_CustomerID;
        private string m_ScreenResolution;
        private string m_ViewPortSize;
        private string m_UserLanguage;
        private MonoBehaviour m_Called;
        private Dictionary<int,int> m_CustomMetrics=new Dictionary<int,int>();
        private Dictionary<int,string> m_CustomDimensions=new Dictionary<int,string>();
        public Analyzer( string version,string trackingID,string appName,MonoBehaviour called ){
            m_TrackingID=trackingID;
            m_AppName=appName;
            // The version is sent with an "A " prefix.
            m_Version="A "+version;
            m_CustomerID=SystemInfo.deviceUniqueIdentifier;
            // If the device has no unique identifier, a pseudo-random "rnd." ID is built from the
            // hash of the elapsed time and a random number. That ID lasts only as long as this
            // instance.
            if( m_CustomerID.Length==0 ){
                string id=(Time.time*1000).ToString()+new System.Random().Next();
                m_CustomerID="rnd."+id.GetHashCode().ToString();
            }
            // "sr" gets the current window size and "vp" the display's current resolution, each
            // formatted as "WIDTHxHEIGHT".
            m_ScreenResolution=Screen.width+"x"+Screen.height;
            m_ViewPortSize=Screen.currentResolution.width+"x"+Screen.currentResolution.height;
            m_UserLanguage=Application.systemLanguage.ToString();
            this.m_Called=called;
        }

        /// <summary>
        /// Session control hits; "sc" start or end goes out as an event hit.
        /// </summary>
        public void TrackingStart(){
            WWWForm param=new WWWForm();
            this._AddDefaultFields(ref param);
            param.AddField("t","event");
            param.AddField("ec","session");
            param.AddField("ea","start");
            param.AddField("sc","start");
            this._MakeRequest(param);
            Debug.Log("GoogleAnalytics:送信開始");
        }

        public void TrackingEnd(){
            WWWForm param=new WWWForm();
            this._AddDefaultFields(ref param);
            param.AddField("t","event");
            param.AddField("ec","session");
            param.AddField("ea","end");
            param.AddField("sc","end");
            this._MakeRequest(param);
            Debug.Log("GoogleAnalytics:送信終了");
        }

        public void TrackingEvent(string category,string action,string label){
            WWWForm param=new WWWForm();
            this._AddDefaultFields(ref param);
            param.AddField("t","event");
            param.AddField("ec",category);
            param.AddField("ea",action);
            param.AddField("el",label);
            // Every event carries a fixed value of 1.
            param.AddField("ev",1);
            this._MakeRequest(param);

            Debug.Log("GoogleAnalytics:イベント送信");
        }

        public void TrackingView(string screenName){
            WWWForm param=new WWWForm();
            this._AddDefaultFields(ref param);
            param.AddField("t","appview");
            // The screen name travels in "cd". Custom dimensions use numbered keys such as "cd1".
            param.AddField("cd",screenName);
            this._MakeRequest(param);
            Debug.Log("GoogleAnalytics:ビュー送信");
        }

        private void _AddDefaultFields(ref WWWForm param){
            param.AddField("v",1);
            param.AddField("tid",this.m_TrackingID);
            param.AddField("an",this.m_AppName);
            param.AddField("av",this.m_Version);
            param.AddField("cid",this.m_CustomerID);
            param.AddField("sr",this.m_ScreenResolution);
            param.AddField("vp",this.m_ViewPortSize);
            param.AddField("ul",this.m_UserLanguage);
            // Metrics and dimensions are cleared right after they are copied into the form, so a
            // value given once is reported on one hit.
            foreach(KeyValuePair<int,int> pair in this.m_CustomMetrics ){
                param.AddField("cm"+pair.Key.ToString(),pair.Value);
            }
            this.m_CustomMetrics.Clear();
            foreach(KeyValuePair<int,string> pair in this.m_CustomDimensions ){
                param.AddField("cd"+pair.Key.ToString(),pair.Value);
            }
            this.m_CustomDimensions.Clear();
        }

        private void _MakeRequest(WWWForm param){
            // The post begins when the WWW object is created. The coroutine only waits in order to
            // log errors, so with no MonoBehaviour the hit is still sent but failures go
            // unreported.
            WWW www=new WWW(Analyzer.GOOGLE_URL,param);
            if(this.m_Called!=null){
                this.m_Called.StartCoroutine(this._WaitForRequest(www));
            }
        }

        private IEnumerator _WaitForRequest(WWW www){
            yield return www;
            if(www.error!=null){
                Debug.Log("GoogleAnalytics:Error "+www.error);
            }
        }
    }//class

}//namespace

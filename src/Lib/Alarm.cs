/*
 * Keeps named countdown alarms in one persistent scene object: Set starts or restarts an alarm,
 * each Update subtracts the frame time from every unpaused alarm and deletes it once its time
 * drops below zero, and IsRest reports whether a name is still counting. Pause and Resume hold or
 * release one alarm or all of them. Callers reach the single component through GetClass, which
 * creates the "Alarm" object on first use.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lib {
    public sealed class Alarm : MonoBehaviour{
        /// <summary>
        /// Because this is a value type, each change made to a copy taken from the list must be
        /// written back by index. Update, Set, Pause and Resume all do this.
        /// </summary>
        private struct sElement {
            public string name;
            public float restTime;
            public bool bPause;
            public void Reset(){
                name=null;
                restTime=0f;
                bPause=false;
            }
        }
        private uint m_Flag;
        private List<sElement> m_AlarmList=new List<sElement>();
        //==============================================================
        // Instance
        //==============================================================
        static private bool s_bCreated=false;
        /// <summary>
        /// The first call creates the "Alarm" object. Later calls find it by name, so they return
        /// null if that object was destroyed other than through DestroyInstance.
        /// </summary>
        static public GameObject GetInstance(){
            if(!s_bCreated){
                GameObject goSubManager=new GameObject("Alarm");
                goSubManager.AddComponent<Alarm>();
                s_bCreated=true;
                return goSubManager;
            }else{
                GameObject go=GameObject.Find("Alarm");
                return go;
            }
        }
        static public Alarm GetClass(){
            Alarm alarm=GetInstance().GetComponent<Alarm>();
            return alarm;
        }
        static public void DestroyInstance(){
            if(s_bCreated){
                GameObject go=GameObject.Find("Alarm");
                Destroy(go);
                s_bCreated=false;
            }
        }
        private Alarm(){}
        //==============================================================
        public void Awake(){
            Reset();
            // Alarms keep counting across scene loads.
            DontDestroyOnLoad(gameObject);
        }
        public void Update(){
            // Walking backwards lets RemoveAt drop the current entry without shifting entries
            // still to be visited.
            for(int i=m_AlarmList.Count-1;i>=0;i--){
                sElement element=m_AlarmList[i];
                if(!element.bPause){
                    element.restTime-=Time.deltaTime;
                    m_AlarmList[i]=element;
                    // Only a strictly negative time expires an alarm. For example, 0.05s at a
                    // deltaTime of 0.02 goes 0.03, 0.01, -0.01, so it is removed on the third
                    // frame. Paused alarms never expire.
                    if(element.restTime<0.0f){
                        element.restTime=0f;
                        m_AlarmList.RemoveAt(i);
                    }
                }
            }
        }
        public void Reset(){
            m_AlarmList.Clear();
        }
        /// <summary>
        /// Reusing an existing name only replaces its remaining time and keeps its pause state, so
        /// names stay unique in the list. The result is always true.
        /// </summary>
        public bool Set(string idStr,float second){
            for(int i=0;i<m_AlarmList.Count;i++){
                sElement element=m_AlarmList[i];
                if(idStr==element.name){
                    element.restTime=second;
                    m_AlarmList[i]=element;
                    return true;
                }
            }
            sElement new_element;
            new_element.name=idStr;
            new_element.restTime=second;
            new_element.bPause=false;
            m_AlarmList.Add(new_element);
            return true;
        }
        /// <summary>
        /// True while the alarm is still in the list, that is, until it expires or Reset runs.
        /// Paused alarms count as running.
        /// </summary>
        public bool IsRest(string idStr){
            for(int i=0;i<m_AlarmList.Count;i++){
                if(idStr==m_AlarmList[i].name){
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Unknown names are ignored, and Resume behaves the same way.
        /// </summary>
        public void Pause(string idStr){
            for(int i=0;i<m_AlarmList.Count;i++){
                sElement element=m_AlarmList[i];
                if(idStr==element.name){
                    element.bPause=true;
                    m_AlarmList[i]=element;
                    break;
                }
            }
        }
        public void AllPause(){
            for(int i=0;i<m_AlarmList.Count;i++){
                sElement element=m_AlarmList[i];
                element.bPause=true;
                m_AlarmList[i]=element;
            }
        }
        public void Resume(string idStr){
            for(int i=0;i<m_AlarmList.Count;i++){
                sElement element=m_AlarmList[i];
                if(idStr==element.name){
                    element.bPause=false;
                    m_AlarmList[i]=element;
                    break;
                }
            }
        }
        public void AllResume(){
            for(int i=0;i<m_AlarmList.Count;i++){
                sElement element=m_AlarmList[i];
                element.bPause=false;
                m_AlarmList[i]=element;
            }
        }



        /// <summary>
        /// The bit helpers work on m_Flag. ChkFlag is true if any bit of the mask is set, SetFlag
        /// ORs bits in, ResFlag clears them, and ClrFlag zeroes all of them.
        /// </summary>
        private bool ChkFlag( uint flag ){
            return ( ( m_Flag & flag )!=0U ) ? true : false;
        }
        private void ClrFlag(){
            m_Flag=0U;
        }
        private void SetFlag( uint flag ){
            m_Flag|=flag;
        }
        private void ResFlag( uint flag ){
            m_Flag&=~flag;
        }
    }
}

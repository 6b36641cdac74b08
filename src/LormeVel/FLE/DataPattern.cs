/*
 * Event contract where listeners, either parameterless or taking a CEvent, register under a string
 * name or an integer ID. They are later removed by the same key and delegate shape, fired with or
 * without an object payload, or cleared.
 */
using UnityEngine;

namespace LormeVel.FLE
{
	public delegate void EventHandlerFunction();
	/// <summary>
	/// Unlike the dispatch overloads, which pass a plain object, this handler shape receives a
	/// CEvent.
	/// </summary>
	public delegate void DataEventHandlerFunction(CEvent e);
	
	public interface IDispatcher {
		void addEventListener(string eventName, EventHandlerFunction handler);
		void addEventListener(int eventID, EventHandlerFunction handler);
		
		void addEventListener(string eventName, DataEventHandlerFunction handler);
		void addEventListener(int eventID, DataEventHandlerFunction handler);
			
		void removeEventListener(string eventName, EventHandlerFunction handler);
		void removeEventListener(int eventID, EventHandlerFunction handler);
		
		void removeEventListener(string eventName, DataEventHandlerFunction handler);
		void removeEventListener(int eventID, DataEventHandlerFunction handler);
			
		void dispatchEvent(int eventID);
		void dispatchEvent(int eventID, object data);
		void dispatchEvent(string eventName);
		void dispatchEvent(string eventName, object data);
		
		void dispatch (int eventID);
		void dispatch (int eventID, object data);
		void dispatch (string eventName);
		void dispatch (string eventName, object data);

		/// <summary>
		/// Takes no name or ID, so it is not scoped to one event key.
		/// </summary>
		void clearEvents();
	}
}

/*
 * Contracts shared by the WIA and WPD back ends: a gateway checks prerequisites, enumerates
 * devices and exposes a lock; the UI interface asks yes/no questions and shows notices; a device
 * takes pictures and reports new items.
 */
namespace Annotate.PTP {
    using System;
    using System.CodeDom;
    using System.Collections.Generic;
    using Microsoft.Win32;

    public interface IGateway {
		IEnumerable<IDevice> EnumDevices();
		object SyncLock {
			get;
		}
		bool CheckPrerequisites(IGatewayUI ui);
        void Initialize();
    }

	public interface IGatewayUI {
		bool ShowQuestion(string message);
		void Notify(string message, string title);
	}

	public interface IDevice : IDisposable {
		string FriendlyName {
			get;
		}
		
		bool IsCamera {
			get;
		}

		bool IsEventAttached {
			get;
		}
				
		bool SupportsCapture {
			get;
		}
        
        bool IsAvailable {
            get;
        }

		string ID {
			get;
		}
		
		event EventHandler<NewItemEventArgs> NewItem;

		void TakePicture();
		void RegisterEvents(string temporaryFolder);
		void UnregisterEvents();
        bool CheckConnection();
    }
}

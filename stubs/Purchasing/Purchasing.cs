// Stand-in for Unity IAP's codeless store (UnityEngine.Purchasing): no store, restore finds nothing.
using System;
using UnityEngine.Events;

namespace UnityEngine.Purchasing {
    public class Product {
        public string receipt;

        public Product(string receipt) {
            this.receipt = receipt;
        }
    }

    public class IAPListener : MonoBehaviour {
        [Serializable]
        public class OnPurchaseCompletedEvent : UnityEvent<Product> {}

        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();

        void Awake() {
            CodelessIAPStoreListener.initializationComplete = true;
        }
    }

    public interface IStoreExtension {}

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions(Action<bool> callback);
    }

    class AppleExtensions : IAppleExtensions {
        public void RestoreTransactions(Action<bool> callback) {
            // Always reports failure at once here, whereas Unity IAP asks the App Store to restore
            // purchases.
            callback(false);
        }
    }

    public class ExtensionProvider {
        public T GetExtension<T>() where T : IStoreExtension {
            return (T)(IStoreExtension)new AppleExtensions();
        }
    }

    public class CodelessIAPStoreListener {
        public static bool initializationComplete;
        public static CodelessIAPStoreListener Instance { get; } = new CodelessIAPStoreListener();
        public ExtensionProvider ExtensionProvider { get; } = new ExtensionProvider();
    }
}

/*
 * Base for a setting component that drives a UI element of type T, and Start calls loadValue so
 * subclasses can fill the control from stored settings.
 */
namespace RelaxingMusic.MorePanel.Settings
{
    using UnityEngine;

    public abstract class Setting<T> : MonoBehaviour
    {
        protected Setting()
        {
        }

        protected abstract void loadValue();
        public abstract void onValueChange(T obj);
        protected virtual void Start()
        {
            this.loadValue();
        }

        /// <summary>
        /// Looked up again on every read, searching this object and its children, with no caching.
        /// </summary>
        protected T SettingObject
        {
            get
            {
                return base.GetComponentInChildren<T>();
            }
        }
    }
}

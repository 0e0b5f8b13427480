/*
 * Describes a logging event on a method or property. Event code, level, priority and enabled state
 * are held in nullable fields so each Has method can tell whether a value was set, while the
 * matching property returns a fallback when it was not.
 */
using System;
using quatelor.Framework.Enums;


namespace quatelor.Framework.Attributes
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class CoreLoggingEventAttribute : Attribute
    {
        private Int32? _eventCode;
        private eCoreLoggingLevel? _level;
        private eCorePriority5? _priority;
        private eCoreTriState? _isEnabled;


        public String? EventName { get; set; }


        public Int32 EventCode { get => _eventCode ?? default; set => _eventCode = value; }


        /// <summary>
        /// An unset level reads as Information, whereas the other unset values read as their type's
        /// default.
        /// </summary>
        public eCoreLoggingLevel Level { get => _level ?? eCoreLoggingLevel.Information; set => _level = value; }


        public eCorePriority5 Priority { get => _priority ?? default; set => _priority = value; }


        public String? EventLink { get; set; }


        public eCoreTriState IsEnabled { get => _isEnabled ?? default; set => _isEnabled = value; }


        public CoreLoggingEventAttribute()
        {

            _eventCode = null;
            _level = null;
            _priority = null;
            _isEnabled = null;
        }


        /// <summary>
        /// True once EventCode has been assigned, even if it was assigned 0.
        /// </summary>
        public Boolean HasEventCode()
        {
            return _eventCode.HasValue;
        }


        public Boolean HasLevel()
        {
            return _level.HasValue;
        }


        public Boolean HasPriority()
        {
            return _priority.HasValue;
        }


        public Boolean HasIsEnabled()
        {
            return _isEnabled.HasValue;
        }
    }
}

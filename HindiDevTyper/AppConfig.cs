/*
 * Keeps the app-wide output mode and engine on/off state in static properties that only these
 * methods can change. Each setter raises its event only when the value really changes, and the
 * toggles go through the setters, so subscribers hear about toggles too.
 */
using System;

namespace HindiDevTyper
{
    public static class AppConfig
    {
        public static OutputMode CurrentMode { get; private set; } = OutputMode.DevLys010;
        public static bool IsEngineEnabled { get; private set; } = true;
        public static bool AllowOnlinePhonetic { get; set; } = true;

        // Delegates/Events
        public static event Action<OutputMode> OnModeChanged;
        public static event Action<bool> OnEngineStatusChanged;

        public static void SetMode(OutputMode mode)
        {
            // When the mode is already the requested one, the method returns without raising
            // OnModeChanged.
            if (CurrentMode != mode)
            {
                CurrentMode = mode;
                OnModeChanged?.Invoke(mode);
            }
        }

        /// <summary>
        /// Any mode other than DevLys010 switches to DevLys010, so repeated toggles alternate
        /// between these two modes only.
        /// </summary>
        public static void ToggleMode()
        {
            // Toggle between Unicode and Legacy/KrutiDev
            SetMode(CurrentMode == OutputMode.DevLys010 ? OutputMode.MangalUnicode : OutputMode.DevLys010);
        }

        public static void SetEngineStatus(bool enabled)
        {
            if (IsEngineEnabled != enabled)
            {
                IsEngineEnabled = enabled;
                OnEngineStatusChanged?.Invoke(enabled);
            }
        }

        public static void ToggleEngineStatus()
        {
            SetEngineStatus(!IsEngineEnabled);
        }
    }
}

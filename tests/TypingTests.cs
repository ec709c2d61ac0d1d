/*
 * Tests drive KeyboardHook by feeding keys one at a time to OnKeyDown, which returns the finished
 * word when Space ends it, and ToHindi converts that word according to the mode set in AppConfig.
 * AppConfig is static and shared, so each test that changes the engine status, mode or online flag
 * sets it back at the end. The last test feeds hotkey messages straight into a HotkeyManager
 * subclass and checks which events are raised.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HindiDevTyper;
using HindiDevTyper.Core;
using Xunit;

namespace Tests
{
    public class TypingTests
    {
        /// <summary>
        /// Only the result of the last key is returned; earlier results are overwritten, and with
        /// no keys the result is null.
        /// </summary>
        private static string Type(KeyboardHook hook, bool withCtrlOrAlt, params Keys[] keys)
        {
            string word = null;
            foreach (Keys key in keys) word = hook.OnKeyDown(key, withCtrlOrAlt);
            return word;
        }

        [Fact]
        public void AWordTypedEndsOnSpaceAndBecomesHindiInTheMode()
        {
            AppConfig.SetEngineStatus(true);
            using (var hook = new KeyboardHook())
            {
                // Shift does not break the word and Back removes the X, so N, A, M, A, S, T, E is
                // the word ended by Space.
                Assert.Equal("namaste", Type(hook, false, Keys.N, Keys.A, Keys.ShiftKey, Keys.M, Keys.A, Keys.S, Keys.T, Keys.X, Keys.Back, Keys.E, Keys.Space));
            }
            AppConfig.SetMode(OutputMode.DevLys010);
            Assert.Equal("ueLrs", KeyboardHook.ToHindi("namaste"));
            AppConfig.SetMode(OutputMode.MangalUnicode);
            Assert.Equal("नमस्ते", KeyboardHook.ToHindi("namaste"));
            // Offline, a long vowel after a consonant becomes its matra.
            AppConfig.AllowOnlinePhonetic = false;
            Assert.Equal("भाई नौ दूर", string.Join(" ", KeyboardHook.ToHindi("bhaai"), KeyboardHook.ToHindi("naau"), KeyboardHook.ToHindi("dooor")));
            // Restored because the flag is static and would otherwise carry over into other tests.
            AppConfig.AllowOnlinePhonetic = true;
        }

        [Fact]
        public void OtherKeysShortcutsAndTheAssistantOffDropTheWord()
        {
            AppConfig.SetEngineStatus(true);
            using (var hook = new KeyboardHook())
            {
                Assert.Null(Type(hook, false, Keys.K, Keys.A, Keys.Enter, Keys.Space));
                Assert.Null(Type(hook, false, Keys.K, Keys.A, Keys.D1, Keys.Space));
                Type(hook, false, Keys.K, Keys.A);
                // The Ctrl or Alt press drops the "ka" still pending from the line above.
                Assert.Null(Type(hook, true, Keys.L, Keys.Space));
                AppConfig.SetEngineStatus(false);
                Assert.Null(Type(hook, false, Keys.K, Keys.A, Keys.L, Keys.Space));
            }
            AppConfig.SetEngineStatus(true);
        }

        private class Hotkeys : HotkeyManager
        {
            public void Press(int id)
            {
                // 0x0312 is WM_HOTKEY, with the hotkey id in wParam; calling the protected WndProc
                // directly means no system hotkey has to be registered.
                Message m = Message.Create(Handle, 0x0312, (IntPtr)id, IntPtr.Zero);
                WndProc(ref m);
            }
        }

        [Fact]
        public void EachShortcutRaisesItsRequest()
        {
            var heard = new List<string>();
            using (var hotkeys = new Hotkeys())
            {
                hotkeys.OnConvertDevLysRequested += () => heard.Add("DevLys");
                hotkeys.OnConvertMangalRequested += () => heard.Add("Mangal");
                hotkeys.OnToggleModeRequested += () => heard.Add("Mode");
                hotkeys.OnToggleEngineRequested += () => heard.Add("Engine");
                hotkeys.OnOpenPadRequested += () => heard.Add("Pad");
                // The assertion below expects ids 0 to 4 to raise the five events in this order.
                for (int id = 0; id < 5; id++) hotkeys.Press(id);
            }
            Assert.Equal(new[] { "DevLys", "Mangal", "Mode", "Engine", "Pad" }, heard);
        }
    }
}

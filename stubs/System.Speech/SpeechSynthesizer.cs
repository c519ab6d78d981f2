// Stand-in for Windows' System.Speech.Synthesis, which Mono does not have. It holds only the
// members that Tatami calls and hands the speaking to espeak-ng (Debian package espeak-ng). Each
// text, as it is spoken, is also written to standard output, one line each, so what the program
// says can be read where there is no sound card.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace System.Speech.Synthesis
{
    public class VoiceInfo
    {
        internal VoiceInfo(string name, CultureInfo culture, string espeakVoice)
        {
            Name = name;
            Culture = culture;
            EspeakVoice = espeakVoice;
        }

        public string Name { get; }
        public CultureInfo Culture { get; }
        internal string EspeakVoice { get; }
    }

    public class InstalledVoice
    {
        internal InstalledVoice(VoiceInfo voiceInfo)
        {
            VoiceInfo = voiceInfo;
        }

        public VoiceInfo VoiceInfo { get; }
    }

    public class SpeechSynthesizer
    {
        // Texts wait here with a ticket number; spokenTicket is the last ticket that is done.
        private readonly Queue<(long ticket, string text)> queue = new Queue<(long, string)>();
        private readonly object gate = new object();
        private long lastTicket;
        private long spokenTicket;
        private Process speaking;
        private Thread worker;
        private string espeakVoice;

        /// <summary>
        /// The voices that espeak-ng lists, each with the specific culture of its language. Voices
        /// that need mbrola (files under mb/) and languages that are no known culture are left out.
        /// Without espeak-ng the list is empty.
        /// </summary>
        public ReadOnlyCollection<InstalledVoice> GetInstalledVoices()
        {
            var voices = new List<InstalledVoice>();
            string listing;
            try
            {
                using (Process p = Start("--voices", false))
                {
                    listing = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                }
            }
            catch (ComponentModel.Win32Exception)
            {
                return voices.AsReadOnly();
            }
            // Columns: Pty, Language, Age/Gender, VoiceName, File, Other Languages.
            string[] lines = listing.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 5 || fields[4].StartsWith("mb/")) continue;
                CultureInfo culture;
                try { culture = CultureInfo.CreateSpecificCulture(fields[1]); }
                // Mono throws NotImplementedException for some neutral cultures it cannot map.
                catch (Exception e) when (e is ArgumentException || e is NotImplementedException) { continue; }
                voices.Add(new InstalledVoice(new VoiceInfo(fields[3], culture, fields[1])));
            }
            return voices.AsReadOnly();
        }

        /// <summary>
        /// Throws ArgumentException when no installed voice has that name.
        /// </summary>
        public void SelectVoice(string name)
        {
            foreach (InstalledVoice voice in GetInstalledVoices())
            {
                if (voice.VoiceInfo.Name == name)
                {
                    espeakVoice = voice.VoiceInfo.EspeakVoice;
                    return;
                }
            }
            throw new ArgumentException("No installed voice is named " + name, nameof(name));
        }

        /// <summary>
        /// espeak-ng always speaks to the default audio device.
        /// </summary>
        public void SetOutputToDefaultAudioDevice()
        {
        }

        public void SpeakAsync(string textToSpeak)
        {
            Enqueue(textToSpeak);
        }

        /// <summary>
        /// Returns when all that was queued before, and this text, are spoken or cancelled.
        /// </summary>
        public void Speak(string textToSpeak)
        {
            lock (gate)
            {
                long ticket = Enqueue(textToSpeak);
                while (spokenTicket < ticket) Monitor.Wait(gate);
            }
        }

        public void SpeakAsyncCancelAll()
        {
            lock (gate)
            {
                queue.Clear();
                spokenTicket = lastTicket;
                try { speaking?.Kill(); } catch (InvalidOperationException) { }
                Monitor.PulseAll(gate);
            }
        }

        private long Enqueue(string text)
        {
            lock (gate)
            {
                queue.Enqueue((++lastTicket, text));
                if (worker == null)
                {
                    worker = new Thread(SpeakQueued) { IsBackground = true };
                    worker.Start();
                }
                Monitor.PulseAll(gate);
                return lastTicket;
            }
        }

        private void SpeakQueued()
        {
            while (true)
            {
                (long ticket, string text) next;
                Process p = null;
                lock (gate)
                {
                    while (queue.Count == 0) Monitor.Wait(gate);
                    next = queue.Dequeue();
                    if (next.text.Trim().Length > 0)
                    {
                        Console.WriteLine(next.text.Replace('\n', ' '));
                        try { p = speaking = Start(espeakVoice == null ? "" : "-v " + espeakVoice, true); }
                        catch (ComponentModel.Win32Exception) { }
                    }
                }
                if (p != null)
                {
                    try
                    {
                        byte[] bytes = Text.Encoding.UTF8.GetBytes(next.text);
                        p.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                        p.StandardInput.Close();
                    }
                    catch (IO.IOException) { } // cancelled while the text was handed on
                    p.WaitForExit();
                }
                lock (gate)
                {
                    speaking = null;
                    spokenTicket = Math.Max(spokenTicket, next.ticket);
                    Monitor.PulseAll(gate);
                }
                p?.Dispose();
            }
        }

        // espeak-ng reads the text from standard input; its complaints (no sound card) are dropped.
        private static Process Start(string arguments, bool textOnInput)
        {
            var info = new ProcessStartInfo("espeak-ng", arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = textOnInput,
                RedirectStandardOutput = !textOnInput,
                RedirectStandardError = true,
            };
            Process p = Process.Start(info);
            p.ErrorDataReceived += (sender, e) => { };
            p.BeginErrorReadLine();
            return p;
        }
    }
}

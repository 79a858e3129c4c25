// Stand-in for the host program's infrastructure interface (not available here): log, status events, undo buffer, invoke reasons.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace LANNOLOR.Amelia.Infrastructure.Interface
{
    public interface ILogService
    {
        void AddToView(string message, TraceEventType type);
    }

    /// <summary>Writes "HH:mm:ss Type: message" to the host's log box (when set) and to standard output.</summary>
    public class LogService : ILogService
    {
        public TextBoxBase View { get; set; }

        public void AddToView(string message, TraceEventType type)
        {
            string line = DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture) + " " + type + ": " + message;
            Console.Out.WriteLine(line);
            TextBoxBase view = View;
            if (view == null || view.IsDisposed)
            {
                return;
            }
            if (view.InvokeRequired)
            {
                view.Invoke(new Action(() => view.AppendText(line + Environment.NewLine)));
            }
            else
            {
                view.AppendText(line + Environment.NewLine);
            }
        }
    }

    public class StatusInfoEventArgs : EventArgs
    {
        public StatusInfoEventArgs(string message, bool isBusy, TraceEventType type)
            : this(message, isBusy, type, -1, 100)
        {
        }

        public StatusInfoEventArgs(string message, bool isBusy, TraceEventType type, int progress, int maximum)
        {
            Message = message;
            IsBusy = isBusy;
            Type = type;
            Progress = progress;
            Maximum = maximum;
        }

        public string Message { get; }
        public bool IsBusy { get; }
        public TraceEventType Type { get; }
        /// <summary>-1 when there is no progress to show.</summary>
        public int Progress { get; }
        public int Maximum { get; }
    }

    public class EventArgs<T> : EventArgs
    {
        public EventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }

    public interface IAmlUndoRedoManager
    {
        int UndoCount { get; }
        int RedoCount { get; }
        void ClearUndoRedoBuffer();
    }

    /// <summary>The undo buffer is the list of recorded edit descriptions; nothing is undone here, so nothing can be redone.</summary>
    public class AmlUndoRedoManager : IAmlUndoRedoManager
    {
        private readonly List<string> _undo = new List<string>();

        public int UndoCount => _undo.Count;
        public int RedoCount => 0;

        public void Record(string description)
        {
            _undo.Add(description);
        }

        public void ClearUndoRedoBuffer()
        {
            _undo.Clear();
        }
    }
}

namespace LANNOLOR.Amelia.Infrastructure.Interface.Enum
{
    public enum InvokeReason
    {
        StartUp,
        Refresh
    }
}

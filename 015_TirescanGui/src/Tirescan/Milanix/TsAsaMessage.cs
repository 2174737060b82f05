/*
 * Implements IAwnMessage as a plain holder: the constructor sets the message text and its
 * severity, while the number and header are assigned afterwards through public setters by whoever
 * builds or sends the message.
 */
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;
using System.ComponentModel;

namespace Tirescan.Milanix;

public class TsAsaMessage : IAwnMessage
{
    public int Number { get; set; }
    public string Text { get; set; }
    public AwnMessageSeverity Severity { get; set; }
    public IAwnHeader? Header { get; set; }

    public event PropertyChangedEventHandler? PropertyChanged;

    public TsAsaMessage(string text, AwnMessageSeverity severity)
    {
        Text = text;
        Severity = severity;
    }

    public object Clone()
    {
        return null!;
    }

    public bool LoadFromStream(Stream stream, bool value)
    {
        return true;
    }

    public void SaveToStream(Stream stream, bool value)
    {
    }
}

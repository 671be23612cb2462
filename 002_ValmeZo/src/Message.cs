/*
 * Describes a user-facing message of a given type, optionally carrying an exception. It formats
 * the message for display: a plain text with a final point, and a full report. The report adds the
 * exception's stack trace, any additional information and system details.
 */
using System;
using System.Text;
using Sydadex.Sql;

namespace ValmeZo;

public class Message
{
    MessageType _MessageType;
    public MessageType MessageType { get => _MessageType; set => _MessageType = value; }

    /// <summary>
    /// Text is set only through the constructor chain, which appends a final point when missing.
    /// </summary>
    public string Text { get => _Message; set => _Message = value; } string _Message;
    public bool EsCancelable { get => _EsCancelable; set => _EsCancelable = value; } bool _EsCancelable;
    public bool MostrarNo { get => _MostrarNo; set => _MostrarNo = value; } bool _MostrarNo;
    public Exception Excepcion { get => _Excepcion; set => _Excepcion = value; } Exception? _Excepcion;

    /// <summary>
    /// An explicitly set value wins; otherwise the exception's additional info is used, if there is
    /// an exception.
    /// </summary>
    public string AdditionalInformation { get => _AdditionalInformation ?? Excepcion?.AdditionalInfo(); set => _AdditionalInformation = value; } string? _AdditionalInformation;
    public Message(string msg, MessageType tipoMensaje, bool esCancelable, bool mostrarNo)
    {
        MessageType = tipoMensaje;
        EsCancelable = esCancelable;
        MostrarNo = mostrarNo;
        Text = msg.AddFinalPointIfMissing();
    }

    /// <summary>
    /// Shorter constructors default mostrarNo to true and, below, esCancelable to false.
    /// </summary>
    public Message(string msg, MessageType tipoMensaje, bool esCancelable) : this(msg, tipoMensaje, esCancelable, true)
    {
    }

    public Message(string msg, MessageType tipoMensaje) : this(msg, tipoMensaje, false)
    {
    }

    /// <summary>
    /// The exception text follows a blank line; with a null exception only the separator is
    /// appended.
    /// </summary>
    public Message(string msg, Exception ex) : this(msg + "\r\n\r\n" + ex?.Message, MessageType.Error) =>
        Excepcion = ex;

    public Message(Exception ex) : this(ex.EfectiveMessage(), MessageType.Error) =>
      Excepcion = ex;

    /// <summary>
    /// Sections are appended in fixed order: text, exception type and stack trace, additional
    /// information, then system info. System info appears only when an exception exists and an
    /// operating system object is available.
    /// </summary>
    public string FullMessage()
    {
        var msg = new StringBuilder();
        msg.AppendLine(Text);
        if (Excepcion != null)
        {
            msg.AppendLine();
            msg.AppendLine();
            msg.AppendLine(Excepcion.GetType().ToString().Underlined());
            msg.AppendLine(Excepcion.FullStackTrace());
        }

        if (!AdditionalInformation.IsNullOrEmpty())
        {
            msg.AppendLine();
            msg.AppendLine("ADDITIONAL INFORMATION".Underlined().AddCrLf());
            msg.AppendLine(AdditionalInformation);
        }


        if (Excepcion != null)
        {
            if (Statics.OperatingSystem != null)
            {
                msg.AppendLine();
                msg.AppendLine();
                msg.AppendLine(Statics.OperatingSystem.SystemInfo);
            }
        }

        return msg.ToString();
    }

}

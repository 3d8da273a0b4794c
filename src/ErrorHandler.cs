/*
 * Describes failures during the initial load. InitialLoadError wraps an exception with an optional
 * custom message, a flag for whether to show an error window, and a list of buttons; each button
 * pairs a label, an action and a YES or NO type. SOLLERIOException and its nested subclasses carry
 * fixed error codes. ErrorCode reads these codes back, and ParseErrorMessage substitutes them into
 * message templates.
 */
using System;
using System.Collections.Generic;

public class InitialLoadError
{
    public Exception error;
    public string customMessage;
    public bool shouldShowErrorWindow;
    public List<InitialLoadErrorButtonData> initialLoadErrorButtonList;

    /// <summary>
    /// Both constructors start with an empty custom message and an empty button list, so Message
    /// falls back to the exception's text and the list is never null. This one also leaves the
    /// window flag off.
    /// </summary>
    public InitialLoadError(Exception error)
    {
        this.error = error;
        customMessage = string.Empty;
        shouldShowErrorWindow = false;
        initialLoadErrorButtonList = new List<InitialLoadErrorButtonData>();
    }

    public InitialLoadError(Exception error, bool shouldShowErrorWindow)
    {
        this.error = error;
        customMessage = string.Empty;
        this.shouldShowErrorWindow = shouldShowErrorWindow;
        initialLoadErrorButtonList = new List<InitialLoadErrorButtonData>();
    }

    public string Message
    {
        get
        {
            if (string.IsNullOrEmpty(customMessage))
            {
                return error.Message;
            }
            else
            {
                return customMessage;
            }
        }
    }

    /// <summary>
    /// Only an SOLLERIOException has a code; any other exception, or null, gives an empty string.
    /// </summary>
    public string ErrorCode
    {
        get
        {
            if (error != null && error is SOLLERIOException)
            {
                return ((SOLLERIOException)error).ErrorCode;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Returns the same instance so it can be chained directly after a constructor.
    /// </summary>
    public InitialLoadError WithCustomMessage(string message)
    {
        customMessage = message;
        return this;
    }

    /// <summary>
    /// Buttons keep the order in which they were added.
    /// </summary>
    public void AddButton(string buttonMessage, Action buttonAction, InitialLoadErrorButtonData.ButtonType buttonType)
    {
        initialLoadErrorButtonList.Add(new InitialLoadErrorButtonData(buttonMessage, buttonAction, buttonType));
    }
}

public struct InitialLoadErrorButtonData
{
    public enum ButtonType
    {
        YES,
        NO
    }

    public string buttonMessage;
    public Action buttonAction;
    public ButtonType buttonType;

    public InitialLoadErrorButtonData(string buttonMessage, Action buttonAction, ButtonType buttonType)
    {
        this.buttonMessage = buttonMessage;
        this.buttonAction = buttonAction;
        this.buttonType = buttonType;
    }
}

public class SOLLERIOException : System.Exception
{
    public SOLLERIOException() { }

    /// <summary>
    /// Empty on the base class; each nested subclass overrides it to return its own fixed code.
    /// </summary>
    public virtual string ErrorCode
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Example: with code S-001, every {[ERROR_CODE]} token in the message is replaced by S-001.
    /// With an empty code the message comes back unchanged, token included.
    /// </summary>
    public string ParseErrorMessage(string message)
    {
        if (string.IsNullOrEmpty(ErrorCode))
        {
            return message;
        }
        else
        {
            return message.Replace("{[ERROR_CODE]}", ErrorCode);
        }
    }

    public class LoadDataFailedException : SOLLERIOException
    {
        public LoadDataFailedException() : base() { }

        public override string ErrorCode
        {
            get
            {
                return "S-001";
            }
        }
    }

    public class CorruptedDataException : SOLLERIOException
    {
        public CorruptedDataException() : base() { }

        public override string ErrorCode
        {
            get
            {
                return "S-002";
            }
        }
    }
}

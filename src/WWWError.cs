using System;
using System.Net;
using UniRx;
using UnityEngine;

/// <summary>
/// Wraps an exception from a web request and classifies it. Every check except timeout needs ex to
/// be a WWWErrorException.
/// </summary>
public class WWWError
{
    public Exception ex;
    public string message;

    public WWWError(Exception ex)
    {
        this.ex = ex;
        // message holds the stack trace text, not ex.Message. A null ex throws here.
        this.message = ex.StackTrace;
    }
    
    /// <summary>
    /// Return TRUE if this RT_WWWWhatever instance is WWWErrorException.
    /// This doesn't mean that www is error, just meant to guarantee that this ex IS WWWErrorException.
    /// Check this before checking else-method like WWW_IsOK
    /// </summary>
    /// <returns></returns>
    public bool WWW_IsWWWError()
    {
        return (ex is WWWErrorException);
    }

    /// <summary>
    /// Return TRUE if WWW timeout WORKS. BUT this doesn't guarantee that current ex is WWWErrorException,
    /// because timeout can also catch by System.TimeoutException
    /// </summary>
    /// <returns></returns>
    public bool WWW_IsTimeout()
    {
        if (ex is System.TimeoutException)
            return true; // this work well if timeout were set for real otherwise no errors and return FALSE (or False for HttpStatusCode.RequestTimeout)
        else if(WWW_IsWWWError())
            return (WWW_GetHttpStatusCode()== HttpStatusCode.RequestTimeout 
                 || WWW_GetHttpStatusCode()==HttpStatusCode.GatewayTimeout);
        else
            return false;
    }

    public bool WWW_IsOK()
    {
        return WWW_IsWWWError() && WWW_GetHttpStatusCode() == HttpStatusCode.OK;
    }

    public bool WWW_IsOffline()
    {
        // Offline means a WWWErrorException that carries no response at all.
        return WWW_IsWWWError() && !((WWWErrorException)ex).HasResponse;
    }

    public bool WWW_IsNotFound()
    {
        return WWW_IsWWWError() && WWW_GetHttpStatusCode() == HttpStatusCode.NotFound;
    }

    public bool WWW_IsInternalServerError()
    {
        return WWW_IsWWWError() && WWW_GetHttpStatusCode()== HttpStatusCode.InternalServerError;
    }

    /// <summary>
    /// Returns -1 when ex is not a WWWErrorException.
    /// </summary>
    public int WWW_GetStatusCode()
    {
        if (WWW_IsWWWError())
        {
            return ((int)((WWWErrorException)ex).StatusCode);
        }
        else
            return -1;
    }

    /// <summary>
    /// Returns HttpStatusCode.Unused for non-WWW errors, so the status checks above all report
    /// false.
    /// </summary>
    public HttpStatusCode WWW_GetHttpStatusCode()
    {
        if (WWW_IsWWWError())
        {

            return ((WWWErrorException)ex).StatusCode;        
        }
        else
            return HttpStatusCode.Unused;
    }
}

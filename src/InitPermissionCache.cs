/*
 * Runs permission checks through a command pattern. Each PermissionCommand wraps a bool-returning
 * check that Receiver invokes, and stores the result. Invoker's coroutine re-runs commands that
 * are not yet authorized, one per frame, drops authorized ones from its queue, and repeats until
 * CheckIfAllOk passes, then runs the optional finish command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal class PermissionCommand : ICommand
{
    Receiver _receiver;
    Func<bool> _action;
    /// <summary>
    /// Result of the latest Execute; false until Execute first runs.
    /// </summary>
    bool isAuthorized;
    public PermissionCommand(Receiver receiver, Func<bool> payload)
    {
        this._receiver = receiver;
        this._action = payload;
    }
    public void Execute()
    {
        isAuthorized = _receiver.CheckPermission(_action);
    }
    public bool IsAuthorized()
    {
        return isAuthorized;
    }
}

internal class Receiver
{
    public bool CheckPermission(Func<bool> check)
    {
        return check();
    }
}

internal class Invoker
{
    Queue<ICommand> requests = new Queue<ICommand>();

    ICommand _onFinish;
    public void AddRquest(ICommand command)
    {
        requests.Enqueue(command);
    }
    public void SetOnFinish(ICommand command)
    {
        this._onFinish = command;
    }
    public IEnumerator AsksPermission()
    {
        var isAllDone = false;
        while (!isAllDone)
        {
            // Loops over a snapshot because the queue can be replaced inside the loop.
            foreach (var request in this.requests.ToArray())
            {
               
                // if permission is taken already, no more need arises
                if (!request.IsAuthorized())
                {
                    request.Execute();
                }
                else
                {
                    // if permission is taken, remove it from queue  
                    requests = new Queue<ICommand>(requests.Where(r => r != request));
                }
                yield return new WaitForEndOfFrame();
                // Unity treats a yielded bool like null and resumes on the next frame, so each
                // command takes about two frames.
                yield return request.IsAuthorized();
            }
            // The outer loop does not end while any remaining check keeps returning false.
            isAllDone = this.CheckIfAllOk();            
        }       
        if (_onFinish != null)
        {
            _onFinish.Execute();
        }
    }

    bool CheckIfAllOk()
    {
        var isAllOk = true;
        foreach(var request in requests)
        {
            if(!request.IsAuthorized())
            isAllOk = false;
        }
        return isAllOk;
    }
}

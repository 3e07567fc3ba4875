using System;

[Serializable]
public class SocketRequest
{
    /// <summary>
    /// When set, this takes priority over plainDataToBeSend.
    /// </summary>
    public object jsonDataToBeSend; //data to be sent as a updated json data if this will found as not null then service will be perform according to json data otherwise plain data will be sent 

    public string plainDataToBeSend; //data to be sent as a plain string like invoking some service. please not if jsonDataToBeSend is not null then service will be performed using json data instead of plain data

    /// <summary>
    /// Name of the socket event this request is emitted under.
    /// </summary>
    public string emitEvent;

    public string requestDataStructure;
}

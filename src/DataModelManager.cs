using System.IO;
using UnityEngine;
using Thrift.Protocol;
using Thrift.Transport;

public class DataModelManager : Singleton<DataModelManager> 
{
	private ThriftDataModel.DataModel	_dataModel;
	
	// Properties
	public ThriftDataModel.DataModel DataModel 
	{
		get { return _dataModel; }
		set { _dataModel = value; }
	}
	
	// Methods
	private System.Collections.IEnumerator DownloadDataModel(string dataModelUrl, System.Action cb, GameServer.GameRequestParams param, GameRequestQueue queue)
	{
		WWW dataModelDownload = new WWW(dataModelUrl);
		yield return dataModelDownload;
		if(dataModelDownload.error != null)
		{
			Log.Error("DataModel download error:" + dataModelDownload.error);
			cb();
			yield break;
		}
		// The hash is taken over the raw downloaded bytes, before decoding.
		string dataModelHash = HashUtility.MD5(dataModelDownload.bytes);
		
		MemoryStream stream = new System.IO.MemoryStream(dataModelDownload.bytes);
		TTransport transport = new TStreamTransport(stream, null);
		// Decoding uses Thrift's compact protocol, so the served bytes must be written with it.
		TProtocol   protocol = new TCompactProtocol(transport);
		ThriftDataModel.DataModel dataModel = new ThriftDataModel.DataModel();
		dataModel.Read(protocol);
		dataModel.Md5Hash = dataModelHash; 
		_dataModel = dataModel;
		
		_dataModel.LogDataModel();
		
		param.CurrSession.dataModelHash = dataModel.Md5Hash;
		param.CurrSession.dataModelVersion = (int)dataModel.Version;
		
		// Runs after the session gets the new hash and version, so the queued request carries
		// them.
		GameServer.AddCommonDataToRequest(param.CurrSession, queue.CurrentRequest);
		cb();
	}
	
	// DownloadAndUpdateDataModel
	//
	// Description: Download and update the data model.
	//
	// Parameters:
	//	string url - Url to get the data model from
	//	GameServer.GameRequestParams reqParams - Parameters for next request (will be updated with data model hash and version)
	//	System.Action cb - Callback when request is done
	public void DownloadAndUpdateDataModel(string url, GameServer.GameRequestParams reqParams, GameRequestQueue queue, System.Action cb)
	{
		// Runs on the singleton instance, which need not be this component.
		StartCoroutine(
			Singleton<DataModelManager>.Instance.DownloadDataModel(url, cb, reqParams, queue)
			);
	}
}

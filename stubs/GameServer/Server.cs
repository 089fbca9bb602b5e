// Stand-in for the game server: an HTTP listener on 127.0.0.1 that keeps one player profile in memory, serves the data model built from data.json and blank asset bundles, and answers the game's requests in its own Thrift structs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;
using Thrift.Protocol;
using Thrift.Transport;
using ThriftDataModel;
using ThriftProtocol;

namespace ServerStandIn
{
	/// <summary>
	/// An error answered with the header success: false and the Error struct as the body.
	/// </summary>
	public class ServerError : Exception
	{
		public ThriftProtocol.Error Error;

		public ServerError(ErrorCode code, string message) : base(message)
		{
			Error = new ThriftProtocol.Error(code, message);
		}
	}

	public partial class Server
	{
		HttpListener listener;
		Thread thread;
		JsonData data;
		Dictionary<string, Func<byte[], TBase>> handlers = new Dictionary<string, Func<byte[], TBase>>();
		Dictionary<string, string> requestHeaders;
		string responseCookie;
		Random random = new Random(1);

		/// <summary>Base URL, e.g. http://127.0.0.1:8080 (what AppConfig.gameServer is set to).</summary>
		public string Url;
		/// <summary>The one player's profile; every endpoint changes it in place.</summary>
		public ThriftProtocol.UserProfile Profile;
		public ThriftDataModel.DataModel DataModel;
		/// <summary>The data model as served (compact protocol) and the MD5 hash of those bytes.</summary>
		public byte[] DataModelBytes;
		public string DataModelHash;
		/// <summary>Endpoints in the order they were asked for.</summary>
		public List<string> Requests = new List<string>();
		/// <summary>The number of coming /Login requests to answer with an error.</summary>
		public int FailLogins;
		/// <summary>The token of the last /FB/Connect and the friends invited by /FB/Invite.</summary>
		public string FacebookToken;
		public List<string> Invited = new List<string>();

		/// <summary>
		/// Port 0 takes a free port.
		/// </summary>
		public Server(int port, string dataFile)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Url = "http://127.0.0.1:" + port;
			data = JsonMapper.ToObject(File.ReadAllText(dataFile));
			DataModel = (ThriftDataModel.DataModel)FromJson(data["DataModel"], typeof(ThriftDataModel.DataModel));
			DataModel.Config.AssetBundleUrl = Url + "/Bundles";
			AddBundles();
			UpdateDataModel();
			ResetAccount();
			AddHandlers();
		}

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
			thread.Join();
		}

		/// <summary>
		/// Writes the data model again after a change; a client sending the old hash is then told to
		/// update (ErrorCode.UpdateDataModel).
		/// </summary>
		public void UpdateDataModel()
		{
			MemoryStream stream = new MemoryStream();
			DataModel.Write(new TCompactProtocol(new TStreamTransport(null, stream)));
			DataModelBytes = stream.ToArray();
			DataModelHash = HashUtility.MD5(DataModelBytes);
		}

		string DataModelUrl
		{
			get { return Url + "/DataModel/" + DataModel.Version; }
		}

		/// <summary>
		/// A new player: the starting profile of the data file.
		/// </summary>
		void ResetAccount()
		{
			Profile = (ThriftProtocol.UserProfile)FromJson(data["Profile"], typeof(ThriftProtocol.UserProfile));
			FacebookToken = null;
			Invited.Clear();
			Profile.UserStats.CreatedAt = TimeUtility.DeviceTs;
			Profile.UserStats.LastLogin = TimeUtility.DeviceTs;
			foreach (CurrencyBalance balance in Profile.Wallet)
			{
				balance.LastRechargeTimestamp = TimeUtility.DeviceTs;
			}
		}

		void Listen()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				lock (this)
				{
					Answer(context);
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath;
			HttpListenerResponse response = context.Response;
			byte[] body;
			Requests.Add(path);
			if (path.StartsWith("/DataModel/"))
			{
				body = DataModelBytes;
			}
			else if (path.StartsWith("/Bundles/"))
			{
				// The file name is the 32-character hash followed by the id.
				body = BundleBytes(path.Substring("/Bundles/".Length + 32));
			}
			else if (handlers.ContainsKey(path))
			{
				requestHeaders = new Dictionary<string, string>();
				foreach (string key in context.Request.Headers.AllKeys)
				{
					requestHeaders[key.ToLowerInvariant()] = context.Request.Headers[key];
				}
				MemoryStream input = new MemoryStream();
				context.Request.InputStream.CopyTo(input);
				TBase message;
				responseCookie = null;
				try
				{
					string hash;
					if (requestHeaders.TryGetValue("config-hash", out hash) && hash != DataModelHash)
					{
						throw UpdateDataModelError("The data model has changed");
					}
					message = handlers[path](input.ToArray());
					response.Headers["success"] = "true";
				}
				catch (ServerError e)
				{
					message = e.Error;
					response.Headers["success"] = "false";
				}
				if (responseCookie != null)
				{
					response.Headers["Set-Cookie"] = responseCookie;
				}
				response.Headers["server-ts"] = TimeUtility.DeviceTs.ToString();
				body = ThriftUtility.SerializeBinary(message);
			}
			else
			{
				response.StatusCode = 404;
				body = new byte[0];
			}
			response.ContentType = "application/octet-stream";
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}

		ServerError UpdateDataModelError(string message)
		{
			ServerError error = new ServerError(ErrorCode.UpdateDataModel, message);
			error.Error.UpdateDataModelParams = new UpdateDataModelParams(DataModelUrl);
			error.Error.UpdateDataModelParams.DataModelHash = DataModelHash;
			error.Error.UpdateDataModelParams.DataModelVersion = (int)DataModel.Version;
			return error;
		}

		void On<T>(string path, Func<T, TBase> handler) where T : TBase, new()
		{
			handlers[path] = delegate(byte[] body) { return handler(ThriftUtility.DeserializeBinary<T>(body)); };
		}

		#region Asset bundles

		/// <summary>
		/// Blank placeholder bytes, the same for an id each time; the client names its cache file
		/// after the hash of these bytes followed by the id.
		/// </summary>
		static byte[] BundleBytes(string id)
		{
			return Encoding.UTF8.GetBytes("placeholder asset bundle " + id);
		}

		/// <summary>
		/// One bundle entry for every bundle id the client computes from the tables (DataModel.Get*BundleId).
		/// </summary>
		void AddBundles()
		{
			List<int> ids = new List<int>();
			foreach (ThriftDataModel.Character character in DataModel.Characters.Values)
			{
				ids.Add(DataModel.GetCharacterBundleId(character));
				ids.Add(DataModel.GetPortraitBundleId(character));
			}
			foreach (WeaponRanged gear in DataModel.WeaponsRanged.Values) ids.Add(DataModel.GetRangedWeaponBundleId(gear));
			foreach (WeaponMelee gear in DataModel.WeaponsMelee.Values) ids.Add(DataModel.GetMeleeWeaponBundleId(gear));
			foreach (ThriftDataModel.Armor gear in DataModel.Armor.Values) ids.Add(DataModel.GetArmorBundleId(gear));
			foreach (Map map in DataModel.Maps.Values) ids.Add(DataModel.GetMapBundleId(map));
			foreach (EnvironmentAssetDataModel environment in DataModel.EnvironmentAssetDMs) ids.Add(DataModel.GetEnvironmentBundleId(environment));
			foreach (Item item in DataModel.Items.Values) ids.Add(DataModel.GetItemBundleId(item));
			foreach (Gacha gacha in DataModel.Gachas.Values) ids.Add(DataModel.GetGachaBundleId(gacha));
			foreach (EnemyAsset asset in DataModel.EnemyAssets.Values) ids.Add(DataModel.GetEnemyAssetBundleId(asset));
			foreach (Cinematic cinematic in DataModel.Cinematics.Values) ids.Add(DataModel.GetCinematicBundleId(cinematic));
			foreach (CharacterSets set in DataModel.CharacterSets.Values) ids.Add(DataModel.GetCharacterSetBundleId(set));
			DataModel.AssetBundlesDM = new Dictionary<int, AssetBundleDataModel>();
			foreach (int id in ids)
			{
				AssetBundleDataModel bundle = new AssetBundleDataModel();
				bundle.Id = id;
				bundle.Priority = 0;
				bundle.AndroidHash = HashUtility.MD5(BundleBytes(id.ToString()));
				DataModel.AssetBundlesDM[id] = bundle;
			}
		}

		#endregion

		#region Data file

		/// <summary>
		/// Maps JSON onto the game's structs by reflection: a key is a property name (keys starting
		/// with "_" are comments), an object is a struct or a map (keys converted), an array a list.
		/// </summary>
		static object FromJson(JsonData json, Type type)
		{
			if (type == typeof(string))
			{
				return (string)json;
			}
			if (type == typeof(bool))
			{
				return (bool)json;
			}
			if (type.IsEnum)
			{
				return json.IsString ? Enum.Parse(type, (string)json) : Enum.ToObject(type, (int)json);
			}
			if (type.IsPrimitive)
			{
				object number = json.IsInt ? (object)(int)json : json.IsLong ? (object)(long)json : (object)(double)json;
				return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
			}
			object result = Activator.CreateInstance(type);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)result;
				for (int i = 0; i < json.Count; i++)
				{
					list.Add(FromJson(json[i], type.GetGenericArguments()[0]));
				}
				return result;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary map = (IDictionary)result;
				Type[] args = type.GetGenericArguments();
				foreach (string key in json.Keys)
				{
					map[Convert.ChangeType(key, args[0], CultureInfo.InvariantCulture)] = FromJson(json[key], args[1]);
				}
				return result;
			}
			foreach (string key in json.Keys)
			{
				if (key.StartsWith("_"))
				{
					continue;
				}
				PropertyInfo property = type.GetProperty(key);
				if (property == null)
				{
					throw new InvalidDataException(type.Name + " has no property " + key);
				}
				property.SetValue(result, FromJson(json[key], property.PropertyType), null);
			}
			return result;
		}

		/// <summary>
		/// A value of the data file's "Rules" (server-side values the data model has no field for).
		/// </summary>
		JsonData Rule(string name)
		{
			return data["Rules"][name];
		}

		#endregion
	}
}

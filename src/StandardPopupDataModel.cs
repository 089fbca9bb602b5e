/*
 * Data for the standard popup: a title, a message, two labelled buttons with optional actions, and
 * a type that picks layout and sound. Instances come only from the static factories, and all of
 * them go through Full. Two-button factories put the confirming action on the right and the
 * optional cancel on the left. One-button factories leave the left label null, which hides the
 * left button. Further factories build fixed network, update, maintenance and sync messages.
 */
using System;
using UnityEngine;

public class StandardPopupDataModel : PopupController.Model
{
	public string title;
	public string message;
	
	public string leftLabel;
	public System.Action leftAction;
	
	public string rightLabel;
	public System.Action rightAction;
	
	/// <summary>
	/// Normal, Warning and Error also index the popup's sound list, while provision switches to the
	/// scrolling layout and plays no sound.
	/// </summary>
	public StandarPopupType PopupType = StandarPopupType.Normal;
	public enum StandarPopupType
	{
		Normal,
		Warning,
		Error,
		provision
	}
	
	/// <summary>
	/// Protected, so only the factories and subclasses can build one.
	/// </summary>
	protected StandardPopupDataModel() { }
	
	/// <summary>
	/// A null title or message adds nothing after its label.
	/// </summary>
	public override string GetAnalyticsInfo()
	{
		return "title:" + title + " message:" + message;
	}

	/// <summary>
	/// The scene is the standard popup scene whatever type is requested.
	/// </summary>
	public static StandardPopupDataModel Full(string title, string message,
	                                          string leftLabel, System.Action leftAction,
	                                          string rightLabel, System.Action rightAction,
	                                          StandarPopupType type = StandarPopupType.Normal)
	{
		return new StandardPopupDataModel()
		{
			scene		= SceneRegistry.Scene.StandardPopupScene,
			
			title		= title,
			message		= message,
			
			leftLabel	= leftLabel,
			leftAction	= leftAction,
			
			rightLabel	= rightLabel,
			rightAction	= rightAction,
			
			PopupType	= type
		};
	}

	/// <summary>
	/// 취소/확인
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">文言</param>
	/// <param name="okAction">OKを押した時のメソッド</param>
	/// <param name="cancelAction">[option]取消を押吸した時のメソッド</param>
	/// <param name="type">[option]ポップアップのタイプ</param>
	/// <returns></returns>
	public static StandardPopupDataModel CancelOk(string title, string message,
	                                              System.Action okAction, System.Action cancelAction = null,
	                                              StandarPopupType type = StandarPopupType.Normal)
	{
		// The OK action goes to the right button, and the cancel action, null by default, goes to
		// the left, so cancelling can simply close the popup.
		return Full(
					title,
					message,
					"취소", cancelAction,
					"확인", okAction,
					type);
	}

	/// <summary>
	/// 아니오/네
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">文言</param>
	/// <param name="yesAction">OKを押した時のメソッド</param>
	/// <param name="noAction">[option]取消を押吸した時のメソッド</param>
	/// <param name="type">[option]ポップアップのタイプ</param>
	/// <returns></returns>
	public static StandardPopupDataModel NoYes(string title, string message,
	                                           System.Action yesAction, System.Action noAction = null,
	                                           StandarPopupType type = StandarPopupType.Normal)
	{
		return Full(
					title,
					message,
					"아니오", noAction,
					"네", yesAction,
					type);
	}

	/// <summary>
	/// ボタン任意。選択に関わらずコールバックが動くポップアップ。
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">文言</param>
	/// <param name="buttonLabel">表記</param>
	/// <param name="buttonAction">ボタンを押データ時のメソッド</param>
	/// <param name="type">[option]ポップアップのタイプ</param>
	/// <returns></returns>
	public static StandardPopupDataModel One(string title, string message,
	                                         string buttonLabel, System.Action buttonAction,
	                                         StandarPopupType type = StandarPopupType.Normal)
	{
		// A null left label and action leave a single right-hand button.
		return Full(title, message, null, null, buttonLabel, buttonAction, type);
	}

	/// <summary>
	/// OKボタン1つだけのポップアップ。
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">文言</param>
	/// <param name="type">[option]ポップアップのタイプ</param>
	/// <returns></returns>
	public static StandardPopupDataModel Ok(string title, string message, StandarPopupType type = StandarPopupType.Normal)
	{
		// With no action, the button only closes the popup.
		return Full(title, message, null, null, "확인", null, type);
	}

	/// <summary>
	/// OKボタン1つだけのポップアップ。ボタン選択時にコールバックが動く。
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">文言</param>
	/// <param name="okAction">OKを押した時のメソッド</param>
	/// <param name="type">[option]ポップアップのタイプ</param>
	/// <returns></returns>
	public static StandardPopupDataModel Ok(string title, string message, System.Action okAction, StandarPopupType type = StandarPopupType.Normal)
	{
		return Full(title, message, null, null, "확인", okAction, type);
	}
	
	/// <summary>
	/// An error popup whose single button, with a custom label, runs retry.
	/// </summary>
	public static StandardPopupDataModel NetworkError(System.Action retry)
	{
		return One("접속 장애", "잠시 후 다시 시도해 주세요", "재시도", retry, StandardPopupDataModel.StandarPopupType.Error);
	}
	
	/// <summary>
	/// Uses the same title and message as NetworkError but with the standard confirm label.
	/// </summary>
	public static StandardPopupDataModel NetworkErrorNonFatal(System.Action okAction)
	{
		return Ok("접속 장애", "잠시 후 다시 시도해 주세요", okAction, StandardPopupDataModel.StandarPopupType.Error);
	}
	
	/// <summary>
	/// Settings for the forced update popup. The parameterless constructor fills placeholder text,
	/// the label OK and an empty URL.
	/// </summary>
	public class BinaryUpdateRequiredConfig
	{
		public string title;
		public string message;
		public string button;
		public string url;
		
		public BinaryUpdateRequiredConfig()
		{
			title = "Unset";
			message = "Unset";
			button = "OK";
			url = string.Empty;
		}
		
		public BinaryUpdateRequiredConfig(string title, string message, string button, string url)
		{
			this.title = title;
			this.message = message;
			this.button = button;
			this.url = url;
		}
	}
	
	public static StandardPopupDataModel BinaryUpdateRequired(BinaryUpdateRequiredConfig config)
	{
		// The button opens config.url and then quits. The delegate keeps a reference to config, so
		// its fields are read at click time.
		return StandardPopupDataModel.One(
			config.title,
			config.message,
			config.button,
			delegate { 
				Application.OpenURL(config.url);
				QuitUtility.Quit();
			});
	}
		
	public static StandardPopupDataModel Maintenance(string message)
	{
		// The only button quits the application.
		return StandardPopupDataModel.Ok("서비스 점검 중입니다",
			message, QuitUtility.Quit);
	}
	
	public static StandardPopupDataModel OutOfSync(string message, System.Action okAction)
	{
		// An error-type popup with a message and action supplied by the caller.
		return StandardPopupDataModel.Ok("데이터 싱크 오류",
			message, okAction, StandardPopupDataModel.StandarPopupType.Error);
	}
}

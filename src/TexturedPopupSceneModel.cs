/*
 * Builds StandardPopupDataModel-based popup models for TexturedPopupScene that also carry an
 * image. FullWithTexture sets every field. The other factories are presets that route through it
 * with fixed label strings and take the image as their first argument instead of their last.
 */
using UnityEngine;
using System;

public class TexturedPopupSceneModel : StandardPopupDataModel {
    public Texture image;

    public TexturedPopupSceneModel() { }

    public static TexturedPopupSceneModel FullWithTexture(string title, string message, string leftLabel, Action leftAction, string rightLabel, Action rightAction, Texture image)
    {
        TexturedPopupSceneModel dm = new TexturedPopupSceneModel();
        dm.scene = SceneRegistry.Scene.TexturedPopupScene;
        dm.title = title;
        dm.message = message;
        dm.image = image;
        dm.leftLabel = leftLabel;
        dm.leftAction = leftAction;
        dm.rightLabel = rightLabel;
        dm.rightAction = rightAction;
        return dm;
    }

    public static TexturedPopupSceneModel CancelOkWithTexture(Texture image, string title, string message, Action okAction, Action cancelAction = null)
    {
        // The cancel action goes on the left button and the ok action on the right; both labels
        // are fixed strings.
        return FullWithTexture(title, message, "취소", cancelAction, "확인", okAction, image);
    }

    public static TexturedPopupSceneModel NoYesWithTexture(Texture image, string title, string message, Action yesAction, Action noAction = null)
    {
        return FullWithTexture(title, message, "아니오", noAction, "네", yesAction, image);
    }

    public static TexturedPopupSceneModel OneWithTexture(Texture image, string title, string message, string buttonLabel, Action buttonAction)
    {
        // A null left label and action leave only the right-hand values set.
        return FullWithTexture(title, message, null, null, buttonLabel, buttonAction, image);
    }

    public static TexturedPopupSceneModel OkWithTexture(Texture image, string title, string message)
    {
        // The right action is null here, unlike in the overload below.
        return FullWithTexture(title, message, null, null, "확인", null, image);
    }

    public static TexturedPopupSceneModel OkWithTexture(Texture image, string title, string message, Action okAction)
    {
        return FullWithTexture(title, message, null, null, "확인", okAction, image);
    }

    public static TexturedPopupSceneModel NetworkErrorWithTexture(Texture image, Action retry)
    {
        // The left button runs QuitUtility.Quit and the right one runs the retry action.
        return FullWithTexture("접속 장애", "재시도 하시겠습니까?", "종료", QuitUtility.Quit, "재시도", retry, image);
    }

    public static TexturedPopupSceneModel NetworkErrorNonFatalWithTexture(Texture image, Action okAction)
    {
        // Goes through OkWithTexture, so only a right button with okAction is set.
        return OkWithTexture(image, "Cannot Connect", "Please try again later.", okAction);
    }
}

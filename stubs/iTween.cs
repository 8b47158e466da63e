// Stands in for iTween, the tween library the game's birds, clouds and walls were written for: MoveTo with the
// keys of the game's tables (path, speed, looptype pingPong, islocal, oncomplete, oncompletetarget; easetype is
// always linear here). A tween is a component on the object that moves it along the path at the speed, in units
// a second; a new MoveTo on the object replaces its tween.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3[] mPath;
    float mSpeed;
    bool mLocal, mPingPong;
    string mOnComplete;
    GameObject mOnCompleteTarget;
    int mNext, mStep;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        tween.enabled = true;
        tween.mPath = (Vector3[])args["path"];
        tween.mSpeed = Convert.ToSingle(args["speed"]);
        tween.mLocal = args["islocal"] is bool local && local;
        tween.mPingPong = (string)args["looptype"] == "pingPong";
        tween.mOnComplete = (string)args["oncomplete"];
        tween.mOnCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        tween.mNext = 1;
        tween.mStep = 1;
        tween.Position = tween.mPath[0];
    }

    Vector3 Position
    {
        get { return mLocal ? transform.localPosition : transform.position; }
        set { if (mLocal) transform.localPosition = value; else transform.position = value; }
    }

    void Update()
    {
        float left = mSpeed * Time.deltaTime;
        Vector3 pos = Position;
        while (left > 0f)
        {
            Vector3 to = mPath[mNext], d = to - pos;
            float dist = MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (dist > left) { pos += d * (left / dist); break; }
            pos = to;
            left -= dist;
            if (mNext + mStep >= 0 && mNext + mStep < mPath.Length) { mNext += mStep; continue; }
            if (!mPingPong) { Position = pos; Complete(); return; }
            mStep = -mStep;
            mNext += mStep;
            if (left == 0f || dist == 0f) break;
        }
        Position = pos;
    }

    void Complete()
    {
        enabled = false;
        if (mOnComplete == null) return;
        foreach (Component c in mOnCompleteTarget.m_Components.ToArray())
            if (c is MonoBehaviour b) Host.Send(b, Host.Messages.Find(b.GetType(), mOnComplete, null));
    }
}

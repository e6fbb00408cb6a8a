/*
 * A task supplies an IEnumerator when given a finish callback, and a manager accepts such tasks
 * through PostIEnumeratorTask.
 */
using System;
using System.Collections;

namespace Ixberex
{
    /// <summary>
    /// 做IEnumerator类型的任务的监听接口
    /// </summary>
    public interface IEnumeratorTask
    {
        IEnumerator StartIEnumeratorTask(Action finishCallback);
    }

    /// <summary>
    /// 做IEnumerator类型的任务管理器
    /// </summary>
    public interface IEnumeratorTaskMgr
    {
        void PostIEnumeratorTask(IEnumeratorTask task);
    }

}

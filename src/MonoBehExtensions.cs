/*
 * Lets callers pass method references instead of strings to MonoBehaviour's name-based Invoke and
 * coroutine calls. Each wrapper reads the delegate's Method.Name and forwards it to the built-in
 * string overload on the given behaviour. The Re- variants first cancel or stop every pending run
 * of that name on the behaviour, so exactly one new run follows.
 */
using UnityEngine;
using System.Collections;

public static class MonoBehExtensions
{
	/// <summary>
	/// Only the method name survives, so the target must be a method that monoBeh itself declares;
	/// a method of another object is looked up on monoBeh and not found.
	/// </summary>
	public delegate void Task();
	public delegate IEnumerator CoroutineTask();

	public static void Invoke(this MonoBehaviour monoBeh, Task task, float newTime)
	{
		monoBeh.Invoke(task.Method.Name, newTime);
	}

	public static void Reinvoke(this MonoBehaviour monoBeh, Task task, float newTime)
	{
		string funcName = task.Method.Name;
		monoBeh.CancelInvoke(funcName);
		monoBeh.Invoke(funcName, newTime);
	}

	public static void Reinvoke(this MonoBehaviour monoBeh, string funcName, float newTime)
	{
		monoBeh.CancelInvoke(funcName);
		monoBeh.Invoke(funcName, newTime);
	}

	public static void CancelInvoke(this MonoBehaviour monoBeh, Task task)
	{
		monoBeh.CancelInvoke(task.Method.Name);
	}

	public static void InvokeRepeating(this MonoBehaviour monoBeh, Task task, float delay, float rate)
	{
		monoBeh.InvokeRepeating(task.Method.Name, delay, rate);
	}

	public static void ReinvokeRepeating(this MonoBehaviour monoBeh, Task task, float delay, float rate)
	{
		string funcName = task.Method.Name;
		monoBeh.CancelInvoke(funcName);
		monoBeh.InvokeRepeating(funcName, delay, rate);
	}

	/// <summary>
	/// The string form is used, so StopCoroutine with the same name can stop it; this form passes
	/// no arguments to the coroutine.
	/// </summary>
	public static Coroutine StartCoroutine(this MonoBehaviour monoBeh, CoroutineTask task)
	{
		return monoBeh.StartCoroutine(task.Method.Name);
	}

	public static void StopCoroutine(this MonoBehaviour monoBeh, CoroutineTask task)
	{
		monoBeh.StopCoroutine(task.Method.Name);
	}

	public static Coroutine RestartCoroutine(this MonoBehaviour monoBeh, string coroName)
	{
		monoBeh.StopCoroutine(coroName);
		return monoBeh.StartCoroutine(coroName);
	}

	public static Coroutine RestartCoroutine(this MonoBehaviour monoBeh, CoroutineTask task)
	{
		monoBeh.StopCoroutine(task.Method.Name);
		return monoBeh.StartCoroutine(task.Method.Name);
	}
}

/*
 * Contracts shared across the program: one-method getters and setters, lifecycle checks, an
 * animation event and a chainable dialog whose setters return the dialog. The last pair serves web
 * access: IAccessHandOff runs a request as a coroutine and reports to an IAccessReceive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace aldaTix.i
{
	public interface ISet<T> { void set(T t); }
	public interface IGet<T> { T get(); }
	public interface IGetYield<T> { IEnumerator get(System.Action<T> callback); }
	public interface IUpdate { void update(); }
	public interface IStart { bool isStart(); }
	public interface IEnd { bool isEnd(); }
	public interface IReStart { void reStart(); }

	public interface IAnimationEvent
	{
		bool isStart();
		bool isEnd();
		void reStart();
		void playInspector();
	}

	public interface IDialog2
	{
		IDialog2 show(Canvas canvas = null);
		IDialog2 setContent(int index, string str);
		IDialog2 setContentFont(int index, string strFontType);
		IDialog2 setClickEvent(int index, UnityAction func);
		void hide();
	}

	public interface IScrollView { }
	public interface ITexture<T> { IGet<Texture2D> getter(); }
	public interface ISetting { void resetSetting(); }

	public interface IAccessHandOff
	{
		void setTimeOut(ulong time);
		bool isTimeOut();
		IEnumerator access(string url, Dictionary<string, string> post = null);
		void setReceive(IAccessReceive receive);
		void Dispose();
	}

	public interface IAccessReceive
	{
		void accessBefore();
		bool accessing();
		/// <summary>
		/// Receives the finished WWW request, including its error text, for the receiver to read.
		/// </summary>
		IEnumerator accessed(WWW www);
		bool accessBreak();
	}
}

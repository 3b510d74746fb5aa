using UnityEngine;
using System.Collections.Generic;

namespace Calnorex.Game.Characters.Controller
{
    //simple tool to record a sequence of text lines, optionally echoed to the console
    public class Report
    {
        string logFile;
		List<string> lines;

        /// <summary>
        /// Starts with an empty list of lines.
        /// </summary>
        public Report (string filename){
			logFile = filename;
			this.Clear();
		}

		public bool echo = true; //so tem carater informativo, não faz parte do contrato da classe 

		public void Clear(){
			lines = new List<string>();
		}

		public void Log(string message){
			lines.Add (message);
			if (echo){
			    Debug.Log (message);
			}
		}

		public void LogFormat(string format, params object[] parameters){
			string message = string.Format (format, parameters);
			lines.Add (message);
			if (echo){
				Debug.Log (message);
			}
		}

		/// <summary>
		/// Writes nothing; lines stay only in memory.
		/// </summary>
		public void WriteToFile(){
		}
	}
}

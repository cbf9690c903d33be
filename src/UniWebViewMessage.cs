using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stucture to represet a message recevied from web page.
/// </summary>
public struct UniWebViewMessage {

    /// <summary>
    /// The raw message string
    /// </summary>
    public string rawMessage {
        get;
        private set;
    }

    /// <summary>
    /// The scheme part of the msg
    /// </summary>
    public string scheme {
        get;
        private set;
    }

    /// <summary>
    /// The path part of the msg
    /// </summary>
    public string path {
        get;
        private set;
    }

    /// <summary>
    /// The args after path
    /// </summary>
    public Dictionary<string, string> args {
        get;
        private set;
    }
    
    /// <summary>
    /// Parse a raw msg string to an UniWebViewMessage structure
    /// </summary>
    /// <param name="rawMessage">Raw message to be parsed</param>
    public UniWebViewMessage(string rawMessage) : this() {
        this.rawMessage = rawMessage;
        var splits = rawMessage.Split(new string[]{ "://" }, System.StringSplitOptions.None);
        if (splits.Length >= 2) {
            this.scheme = splits[0];
            // When there are fewer than two pieces, scheme, path and args all stay null and only
            // an error is logged.
            var restUrl = "";
            for (int i = 1; i < splits.Length; i++) {
                restUrl += splits[i];
            }
            // Only the text between the first and second '?' is read as arguments; anything after
            // a second '?' is dropped.
            var splitsForArg = restUrl.Split('?');
            
            this.path = splitsForArg[0].TrimEnd('/');
            this.args = new Dictionary<string, string>();
            if (splitsForArg.Length > 1) {
                var pairString = splitsForArg[1].Split('&');
                foreach (var p in pairString){
                    var pairSplits = p.Split('=');
                    // Pairs without '=' are skipped, only the text before a second '=' is kept,
                    // values are unescaped but keys are not, and a repeated key keeps its last
                    // value.
                    if(pairSplits.Length > 1){
                        this.args[pairSplits[0]] = WWW.UnEscapeURL(pairSplits[1]);
                    }
                }
            }
        } else {
            Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
        }
    }
}

/*
 * Declares, for each asynchronous operation of the pwg3service client, a completion delegate and a
 * matching event-arguments class derived from AsyncCompletedEventArgs. When an operation finishes,
 * the client builds the matching arguments object and raises an event typed by the matching
 * delegate, so subscribers learn through Error, Cancelled and UserState how the call ended. The
 * types hold no shared state and impose no call order. Each arguments object is set once in its
 * constructor and is read-only afterwards, since the base class exposes only getters for those
 * three values.
 */
namespace VelriRix.ServiceReference {
    
    // Completion delegates and event arguments of the asynchronous calls of pwg3service,
    // one pair per operation. Nothing reads the results, so the arguments carry only the
    // error, cancellation and user state of AsyncCompletedEventArgs.
    
    /// <remarks/>
    public delegate void getseedCompletedEventHandler(object sender, getseedCompletedEventArgs e);
    
    /// <remarks/>
    public class getseedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Internal, so only code in this assembly can create these arguments; subscribers
        /// elsewhere only receive them. The three forwarded values become Error, Cancelled and
        /// UserState on the base class.
        /// </summary>
        internal getseedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void authCompletedEventHandler(object sender, authCompletedEventArgs e);
    
    /// <remarks/>
    public class authCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// A null exception with cancelled false is the success case; a handler should test Error
        /// and Cancelled before acting as if the operation worked.
        /// </summary>
        internal authCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getinfofilelengthCompletedEventHandler(object sender, getinfofilelengthCompletedEventArgs e);
    
    /// <remarks/>
    public class getinfofilelengthCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Calling RaiseExceptionIfNecessary on these arguments throws a TargetInvocationException
        /// wrapping Error when Error is set, so a handler can turn a failed call back into an
        /// exception.
        /// </summary>
        internal getinfofilelengthCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getupdinfoCompletedEventHandler(object sender, getupdinfoCompletedEventArgs e);
    
    /// <remarks/>
    public class getupdinfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// When Error is null but cancelled is true, RaiseExceptionIfNecessary throws
        /// InvalidOperationException instead; Error is checked first, so arguments with both set
        /// report the error.
        /// </summary>
        internal getupdinfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getfileCompletedEventHandler(object sender, getfileCompletedEventArgs e);
    
    /// <remarks/>
    public class getfileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// userState comes back unchanged as UserState, which lets one handler tell apart several
        /// overlapping calls of this operation, for example two requests started with different tag
        /// objects.
        /// </summary>
        internal getfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void generatelistCompletedEventHandler(object sender, generatelistCompletedEventArgs e);
    
    /// <remarks/>
    public class generatelistCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Because the class adds no members, a method declared as (object,
        /// AsyncCompletedEventArgs) can be bound to this delegate through parameter contravariance,
        /// and the same method can serve every completion event here.
        /// </summary>
        internal generatelistCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getListCompletedEventHandler(object sender, getListCompletedEventArgs e);
    
    /// <remarks/>
    public class getListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Worked case: exception null, cancelled false and userState a form instance give Error
        /// null, Cancelled false, UserState that form, and RaiseExceptionIfNecessary returns
        /// without throwing.
        /// </summary>
        internal getListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void get_ablCompletedEventHandler(object sender, get_ablCompletedEventArgs e);
    
    /// <remarks/>
    public class get_ablCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Worked case: exception set to a WebException and cancelled false give Error holding that
        /// same exception object; a handler can read it directly without calling
        /// RaiseExceptionIfNecessary.
        /// </summary>
        internal get_ablCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void get_licCompletedEventHandler(object sender, get_licCompletedEventArgs e);
    
    /// <remarks/>
    public class get_licCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// The sender passed alongside these arguments through the delegate is whatever object
        /// raised the event; the arguments themselves keep no reference to it.
        /// </summary>
        internal get_licCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void get_grpCompletedEventHandler(object sender, get_grpCompletedEventArgs e);
    
    /// <remarks/>
    public class get_grpCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Passing null for userState is allowed and simply makes UserState null, so handlers that
        /// cast UserState must check for null first.
        /// </summary>
        internal get_grpCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void get_sn_listCompletedEventHandler(object sender, get_sn_listCompletedEventArgs e);
    
    /// <remarks/>
    public class get_sn_listCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// The constructor is the only way to set the base values, so changing its parameter list
        /// changes every place that creates these arguments.
        /// </summary>
        internal get_sn_listCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void trasfer_creditCompletedEventHandler(object sender, trasfer_creditCompletedEventArgs e);
    
    /// <remarks/>
    public class trasfer_creditCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal trasfer_creditCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void assign_licCompletedEventHandler(object sender, assign_licCompletedEventArgs e);
    
    /// <remarks/>
    public class assign_licCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Constructing these arguments does not throw even when exception is set; the exception is
        /// only stored until a handler reads Error or calls RaiseExceptionIfNecessary.
        /// </summary>
        internal assign_licCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void generate_cfgCompletedEventHandler(object sender, generate_cfgCompletedEventArgs e);
    
    /// <remarks/>
    public class generate_cfgCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// cancelled and exception are stored independently, and the base class accepts both being
        /// set at once.
        /// </summary>
        internal generate_cfgCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void generate_cfg_coderCompletedEventHandler(object sender, generate_cfg_coderCompletedEventArgs e);
    
    /// <remarks/>
    public class generate_cfg_coderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal generate_cfg_coderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getcfginfoCompletedEventHandler(object sender, getcfginfoCompletedEventArgs e);
    
    /// <remarks/>
    public class getcfginfoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// All subscribers of one event receive the same arguments object, and since none of its
        /// values can be changed, each sees identical Error, Cancelled and UserState.
        /// </summary>
        internal getcfginfoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getcfgCompletedEventHandler(object sender, getcfgCompletedEventArgs e);
    
    /// <remarks/>
    public class getcfgCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getcfgCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void remcfgCompletedEventHandler(object sender, remcfgCompletedEventArgs e);
    
    /// <remarks/>
    public class remcfgCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// UserState is typed as object, so a handler must cast it back to what the caller passed;
        /// a string tag passed in needs a cast to string before use.
        /// </summary>
        internal remcfgCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void get_cred_coderCompletedEventHandler(object sender, get_cred_coderCompletedEventArgs e);
    
    /// <remarks/>
    public class get_cred_coderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal get_cred_coderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void get_cred_proCompletedEventHandler(object sender, get_cred_proCompletedEventArgs e);
    
    /// <remarks/>
    public class get_cred_proCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal get_cred_proCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void unlockCompletedEventHandler(object sender, unlockCompletedEventArgs e);
    
    /// <remarks/>
    public class unlockCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal unlockCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void erase_pwgCompletedEventHandler(object sender, erase_pwgCompletedEventArgs e);
    
    /// <remarks/>
    public class erase_pwgCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal erase_pwgCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void pwg_statCompletedEventHandler(object sender, pwg_statCompletedEventArgs e);
    
    /// <remarks/>
    public class pwg_statCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal pwg_statCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void pwg_stat_dbdiffCompletedEventHandler(object sender, pwg_stat_dbdiffCompletedEventArgs e);
    
    /// <remarks/>
    public class pwg_stat_dbdiffCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Each arguments class pairs with the delegate declared just above it; a method typed to
        /// another pair's arguments class cannot be attached to this operation's event, though a
        /// base-typed method can.
        /// </summary>
        internal pwg_stat_dbdiffCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void send_infoCompletedEventHandler(object sender, send_infoCompletedEventArgs e);
    
    /// <remarks/>
    public class send_infoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal send_infoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void mem_templateCompletedEventHandler(object sender, mem_templateCompletedEventArgs e);
    
    /// <remarks/>
    public class mem_templateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal mem_templateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getorilengthCompletedEventHandler(object sender, getorilengthCompletedEventArgs e);
    
    /// <remarks/>
    public class getorilengthCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        internal getorilengthCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
    /// <remarks/>
    public delegate void getorifileCompletedEventHandler(object sender, getorifileCompletedEventArgs e);
    
    /// <remarks/>
    public class getorifileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Every pair here follows one shape: a delegate taking (object, args) and an arguments
        /// class whose internal constructor forwards exception, cancelled and userState to
        /// AsyncCompletedEventArgs.
        /// </summary>
        internal getorifileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
        }
    }
    
}

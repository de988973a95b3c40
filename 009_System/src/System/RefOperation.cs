using System;

namespace System {
	/// <summary>
	///  This class defines an abstract operation to be performed on a Ref Object
	/// 
	/// 
	///  =============================================================================
	/// </summary>
	public abstract class RefOperation {

        /// <summary>
        ///  Executes the Abstracted Operation on the given Ref file 
        /// (the operation should be consistent with the Ref structure)
        /// 
        ///  Operations should 
        ///   1. Verify Content Types
        ///   2. Verify Reasonable Values assigned
        ///  =============================================================================
        /// </summary>
        /// <param name="oRef"></param>
        /// <returns></returns>
        public abstract Result Execute(IRef oRef);
    }    
    // end of class
}     // End of Namespace

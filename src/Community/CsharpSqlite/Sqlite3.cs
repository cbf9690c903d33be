using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security;

namespace Community.CsharpSqlite
{
    public partial class Sqlite3
    {
        /// <summary>
        /// Callback with no arguments and no result.
        /// </summary>
        public delegate void void_function();

        /// <summary>
        /// The argument count is a long here, unlike the int counts used by most other delegates in
        /// this class.
        /// </summary>
        public delegate int dxCallback( object pCallbackArg, long argc, object p2, object p3 );
        /// <summary>
        /// The array is passed by ref so the callee can replace or null the caller's own reference.
        /// </summary>
        public delegate void dxFreeInt( ref int[] pOld );

        /// <summary>
        /// One term of a WHERE clause. Its prerequisite bitmasks use bit positions assigned by the
        /// clause's WhereMaskSet, not raw cursor numbers.
        /// </summary>
        public class WhereTerm
        {
            public Expr pExpr;                  /* Pointer to the subexpression that is this term */
            /// <summary>
            /// Works with nChild: a parent term is disabled only once all nChild of its children
            /// have disabled it.
            /// </summary>
            public int iParent;                 /* Disable pWC->a[iParent] when this term disabled */
            public int leftCursor;              /* Cursor number of X in "X <op> <expr>" */
            /// <summary>
            /// The three members sit side by side. Per their comments, pOrInfo applies only when
            /// eOperator has WO_OR and pAndInfo only when it has WO_AND.
            /// </summary>
            public _u u = new _u();
            public class _u
            {
                public int leftColumn;          /* Column number of X in "X <op> <expr>" */
                public WhereOrInfo pOrInfo;     /* Extra information if (eOperator & WO_OR)!=0 */
                public WhereAndInfo pAndInfo;   /* Extra information if (eOperator& WO_AND)!=0 */
            }
            public ushort eOperator;            /* A WO_xx value describing <op> */
            public byte wtFlags;                /* TERM_xxx bit flags.  See below */
            public byte nChild;            /* Number of children that must disable us */
            public WhereClause pWC;         /* The clause this term is part of */
            /// <summary>
            /// Each mask is a 64-bit ulong, so a clause can track at most 64 distinct cursors, one
            /// per bit.
            /// </summary>
            public ulong prereqRight;     /* Bitmask of tables used by pExpr.pRight */
            public ulong prereqAll;       /* Bitmask of tables referenced by p */
        }
        /// <summary>
        /// Terms of one WHERE clause split on a single operator, either AND or OR. Only the first
        /// nTerm entries of a are in use, and nSlot is its capacity.
        /// </summary>
        public class WhereClause
        {
            public Parse pParse;           /* The parser context */
            public WhereMaskSet pMaskSet;        /* Mapping of table cursor numbers to bitmasks */
            public ulong vmask;            /* OR of all Wning.prereqRight */
            public byte op;                 /* Split operator.  TK_AND or TK_OR */
            public int nTerm;              /* Number of terms */
            public int nSlot;              /* Number of entries in a[] */
            public WhereTerm[] a;         /* Each a[] describes a term of the WHERE cluase */
            /// <summary>
            /// Starts with eight slots.
            /// </summary>
            public WhereTerm[] aStatic = new WhereTerm[8];   /* Initial static space for a[] */
            /// <summary>
            /// The target gets a new mask set, but a and aStatic are Array.Clone copies: new arrays
            /// holding the same WhereTerm objects, so editing a term through either clause changes
            /// both. this.a and this.pMaskSet must be non-null or this throws.
            /// </summary>
            public void CopyTo(WhereClause wc)
            {
                wc.pParse = this.pParse;
                // A fresh instance is created so the target never writes into a mask set it might
                // share with another clause.
                wc.pMaskSet = new WhereMaskSet();
                this.pMaskSet.CopyTo(wc.pMaskSet);
                wc.op = this.op;
                wc.nTerm = this.nTerm;
                wc.nSlot = this.nSlot;
                wc.a = (WhereTerm[])this.a.Clone();
                wc.aStatic = (WhereTerm[])this.aStatic.Clone();
            }
        }
        /*
** An instance of the following structure keeps track of a mapping
** between VDBE cursor numbers and bits of the bitmasks in WhereTerm.
**
** The VDBE cursor numbers are small integers contained in 
** SrcList_item.iCursor and Expr.iTable fields.  For any given WHERE 
** clause, the cursor numbers might not begin with 0 and they might
** contain gaps in the numbering sequence.  But we want to make maximum
** use of the bits in our bitmasks.  This structure provides a mapping
** from the sparse cursor numbers into consecutive integers beginning
** with 0.
**
** If WhereMaskSet.ix[A]==B it means that The A-th bit of a Bitmask 
** corresponds VDBE cursor number B.  The A-th bit of a bitmask is 1<<A.
**
** For example, if the WHERE clause expression used these VDBE
** cursors:  4, 5, 8, 29, 57, 73.  Then the  WhereMaskSet structure
** would map those cursor numbers into bits 0 through 5.
**
** Note that the mapping is not necessarily ordered.  In the example
** above, the mapping might go like this:  4.3, 5.1, 8.2, 29.0,
** 57.5, 73.4.  Or one of 719 other combinations might be used. It
** does not really matter.  What is important is that sparse cursor
** numbers all get mapped into bit numbers that begin with 0 and contain
** no gaps.
*/
        public class WhereMaskSet
        {
            /// <summary>
            /// Only ix[0] through ix[n-1] are meaningful.
            /// </summary>
            public int n;                        /* Number of assigned cursor values */
            /// <summary>
            /// 64 entries, one for each bit of the ulong masks in WhereTerm.
            /// </summary>
            public int[] ix = new int[64];              /* Cursor assigned to each bit */
            /// <summary>
            /// ix is cloned, so later cursor assignments in the copy do not leak back into this
            /// set.
            /// </summary>
            public void CopyTo(WhereMaskSet wms)
            {
                wms.n = this.n;
                wms.ix = (int[])this.ix.Clone();
            }
        }

        /*
** A WhereTerm with eOperator==WO_OR has its u.pOrInfo pointer set to
** a dynamically allocated instance of the following structure.
*/
        public class WhereOrInfo
        {
            /// <summary>
            /// Created eagerly, so wc is never null even before any subterms are added.
            /// </summary>
            public WhereClause wc = new WhereClause();      /* Decomposition into subterms */
            /// <summary>
            /// Bits follow the parent clause's WhereMaskSet numbering.
            /// </summary>
            public ulong indexable; /* Bitmask of all indexable tables in the clause */
        }
        /*
        * An instance of this structure is used to store the LIKE,
        * GLOB, NOT LIKE, and NOT GLOB operators.
        */
        public struct LikeOp
        {
            public Token eOperator;      /* "like" or "glob" or "regexp" */
            public bool not;            /* True if the NOT keyword is present */
        }

        /*
** A WhereTerm with eOperator==WO_AND has its u.pAndInfo pointer set to
** a dynamically allocated instance of the following structure.
*/
        public class WhereAndInfo
        {
            public WhereClause wc = new WhereClause();      /* The subexpression broken out */
        }

        /// <summary>
        /// Best plan found so far together with its cost. used is a cursor bitmask in WhereMaskSet
        /// bit numbering.
        /// </summary>
        public class WhereCost
        {
            public WherePlan plan = new WherePlan();    /* The lookup strategy */
            public double rCost;                        /* Overall cost of pursueing this search */
            public ulong used;                         /* Bitmask of cursors used by this plan */

            /// <summary>
            /// Resets the existing plan in place rather than replacing it, so anyone holding that
            /// plan object sees the reset.
            /// </summary>
            public void Clear()
            {
                plan.Clear();
                rCost = 0;
                used = 0;
            }
        }

        public struct AttachKey
        {
            public int type;
            public Token key;
        }

        public struct LimitVal
        {
            public Expr pLimit;
            public Expr pOffset;
        }

        public struct TrigEvent
        {
            public int a;
            public IdList b;
        }

        public struct analysisInfo
        {
            public sqlite3 db;
            public string zDatabase;
        }

        public delegate int dmxRollback(sqlite3_vtab pVTab);
        /// <summary>
        /// The rowid goes in by value, so a callee cannot return one through it. smdxRowid uses out
        /// for that.
        /// </summary>
        public delegate int dmxRowid(sqlite3_vtab_cursor pCursor, long pRowid);
        public delegate int dmxSync(sqlite3_vtab pVTab);
        public delegate int dmxUpdate(sqlite3_vtab pVTab, int i2, Mem sv3, long v4);

        /// <summary>
        /// Same signature as dmxCreate. The vtab is passed by value, so the callee cannot hand a
        /// new one back. smdxCreateConnect uses out instead.
        /// </summary>
        public delegate int dmxConnect(sqlite3 db, object pAux, int argc, string p4, object argv,
           sqlite3_vtab ppVTab, char p7);
        public delegate int dmxCreate(sqlite3 db, object pAux, int argc, string p4, object argv,
           sqlite3_vtab ppVTab, char p7);
        public delegate int dmxDestroy(sqlite3_vtab pVTab);
        public delegate int dmxDisconnect(sqlite3_vtab pVTab);

        public delegate int dmxBegin(sqlite3_vtab pVTab);
        public delegate int dmxBestIndex(sqlite3_vtab pVTab, ref sqlite3_index_info pIndexInfo);
        public delegate int dmxCommit(sqlite3_vtab pVTab);

        public delegate int dmxNext(sqlite3_vtab_cursor pCursor);
        public delegate int dmxOpen(sqlite3_vtab pVTab, sqlite3_vtab_cursor ppCursor);

        public delegate int dmxClose(sqlite3_vtab_cursor pCursor);
        public delegate int dmxColumn(sqlite3_vtab_cursor pCursor, sqlite3_context ctx, int i3);
        public delegate int dmxEof(sqlite3_vtab_cursor pCursor);
        public delegate int dmxFilter(sqlite3_vtab_cursor pCursor, int idmxNum, string idmxStr, int argc, Mem argv);

        public delegate int dmxRename(sqlite3_vtab pVtab, string zNew);
        public delegate int dmxFindFunction(sqlite3_vtab pVtab, int nArg, string zName);

        /// <summary>
        /// The result is reported through pResOut. The return value is the status code.
        /// </summary>
        public delegate int dxAccess(sqlite3_vfs vfs, string zName, int flags, out int pResOut);
        public delegate void dxAuth(object pAuthArg, int b, string c, string d, string e, string f);
        public delegate int dxBusy(object pBtShared, int iValue);
        public delegate int dxBusyHandler(object pBusyHandlerArg);
        public delegate int dxCheckReservedLock(sqlite3_file File_ID, ref int pRes);
        public delegate int dxClose(sqlite3_file File_ID);
        /// <summary>
        /// Returns the page buffer to use in place of D, which may be a different array.
        /// </summary>
        public delegate byte[] dxCodec(codec_ctx pCodec, byte[] D, uint pageNumber, int X);
        public delegate void dxCodecFree(ref codec_ctx pCodec);
        public delegate void dxCodecSizeChng(codec_ctx pCodec, int pageSize, short nReserve);
        public delegate void dxCollNeeded(object pCollNeededArg, sqlite3 db, int eTextRep, string collationName);
        public delegate string dxColname(Mem pVal);
        public delegate object dxColumn(Vdbe pStmt, int i);
        public delegate int dxColumn_I(Vdbe pStmt, int i);
        public delegate int dxCommitCallback(object pCommitArg);
        public delegate int dxCompare(object pCompareArg, int size1, string Key1, int size2, string Key2);
        public delegate bool dxCompare4(string Key1, int size1, string Key2, int size2);
        public delegate int dxCurrentTime(sqlite3_vfs vfs, ref double currenttime);
        public delegate int dxCurrentTimeInt64(sqlite3_vfs pVfs, ref long pTime);
        /// <summary>
        /// These ref-taking destructors can null the caller's reference once the object is
        /// released.
        /// </summary>
        public delegate void dxDel(ref string pDelArg);
        public delegate void dxDelCollSeq(ref object pDelArg);
        public delegate int dxDelete(sqlite3_vfs vfs, string zName, int syncDir);
        public delegate void dxDestroy(ref PgHdr pDestroyArg);
        public delegate void dxDestructor(PgHdr dbPage);
        public delegate int dxDeviceCharacteristics(sqlite3_file File_ID);
        public delegate int dxDlClose(sqlite3_vfs vfs, IntPtr data);
        public delegate int dxDlError(sqlite3_vfs vfs, int nByte, string zErrMsg);
        public delegate IntPtr dxDlOpen(sqlite3_vfs vfs, string zFilename);
        public delegate IntPtr dxDlSym(sqlite3_vfs vfs, IntPtr data, string zSymbol);
        public delegate int dxExprCallback(Walker W, ref Expr E);
        public delegate int dxExprTreeFunction(ref int pArg, Expr pExpr);
        public delegate int dxExprTreeFunction_NC(NameContext pArg, ref Expr pExpr);
        public delegate int dxExprTreeFunction_OBJ(object pArg, Expr pExpr);
        public delegate void dxFDestroy(object pArg);
        public delegate int dxFileControl(sqlite3_file File_ID, int op, ref long pArgs);
        public delegate int dxFileSize(sqlite3_file File_ID, ref long size);
        public delegate void dxFinal(sqlite3_context ctx);
        public delegate void dxFree(ref byte[] pOld);
        public delegate void dxFreeAux(object pAuxArg);
        public delegate void dxFreeMem(ref Mem pOld);
        public delegate void dxFreeSchema(Schema schema);
        /// <summary>
        /// The result is written into zOut, with nOut as the caller's size limit.
        /// </summary>
        public delegate int dxFullPathname(sqlite3_vfs vfs, string zName, int nOut, StringBuilder zOut);
        public delegate void dxFunc(sqlite3_context ctx, int intValue, Mem[] value);
        public delegate int dxFuncBtree(Btree p);
        public delegate int dxGetLastError(sqlite3_vfs pVfs, int nBuf, ref string zBuf);
        public delegate int dxGetSystemCall(sqlite3_vfs pVfs, string zName, long sqlite3_syscall_ptr);
        public delegate int dxInit(sqlite3 db, ref string zMessage, sqlite3_api_routines sar);
        public delegate void dxIter(PgHdr p);
        public delegate int dxLock(sqlite3_file File_ID, int locktype);
        public delegate void dxLog(object pLogArg, int i, string msg);
        public delegate void dxLogcallback(object pCallbackArg, int argc, string p2);
        public delegate byte[] dxMalloc(int nSize);
        public delegate int[] dxMallocInt(int nSize);
        public delegate Mem dxMallocMem(Mem pMem);
        public delegate int dxMemInit(object o);
        public delegate void dxMemShutdown(object o);
        public delegate sqlite3_mutex dxMutexAlloc(int iNumber);
        public delegate int dxMutexEnd();
        public delegate void dxMutexEnter(sqlite3_mutex sm);
        public delegate void dxMutexFree(sqlite3_mutex sm);
        public delegate bool dxMutexHeld(sqlite3_mutex sm);
        public delegate int dxMutexInit();
        public delegate void dxMutexLeave(sqlite3_mutex sm);
        public delegate bool dxMutexNotheld(sqlite3_mutex sm);
        public delegate int dxMutexTry(sqlite3_mutex sm);
        public delegate int dxNextSystemCall(sqlite3_vfs pVfs, string zName, long sqlite3_syscall_ptr);
        public delegate int dxOpen(sqlite3_vfs vfs, string zName, sqlite3_file db, int flags, out int pOutFlags);
        public delegate void dxPC_Cachesize(PCache1 pCache, int nCachesize);
        public delegate PCache1 dxPC_Create(int szPage, bool bPurgeable);
        public delegate void dxPC_Destroy(ref PCache1 pCache);
        public delegate PgHdr dxPC_Fetch(PCache1 pCache, uint key, int createFlag);
        public delegate int dxPC_Init(object NotUsed);
        public delegate int dxPC_Pagecount(PCache1 pCache);
        public delegate void dxPC_Rekey(PCache1 pCache, PgHdr p2, uint oldKey, uint newKey);
        public delegate void dxPC_Shutdown(object NotUsed);
        public delegate void dxPC_Truncate(PCache1 pCache, uint iLimit);
        public delegate void dxPC_Unpin(PCache1 pCache, PgHdr p2, bool discard);
        public delegate void dxProfile(object pProfileArg, string msg, long time);
        public delegate int dxProgress(object pProgressArg);
        public delegate int dxRandomness(sqlite3_vfs vfs, int nByte, byte[] buffer);
        /// <summary>
        /// amount bytes are read from file offset offset into buffer.
        /// </summary>
        public delegate int dxRead(sqlite3_file File_ID, byte[] buffer, int amount, long offset);
        public delegate byte[] dxRealloc(byte[] pOld, int nSize);
        public delegate void dxReiniter(PgHdr dbPage);
        public delegate void dxRollbackCallback(object pRollbackArg);
        public delegate int dxRoundup(int nSize);
        public delegate int dxSectorSize(sqlite3_file File_ID);
        public delegate int dxSelectCallback(Walker W, Select S);
        public delegate int dxSetSystemCall(sqlite3_vfs pVfs, string zName, long sqlite3_syscall_ptr);
        public delegate void dxShmBarrier(sqlite3_file File_ID);
        public delegate int dxShmLock(sqlite3_file File_ID, int offset, int n, int flags);
        /// <summary>
        /// The mapped region is returned through pvolatile.
        /// </summary>
        public delegate int dxShmMap(sqlite3_file File_ID, int iPg, int pgsz, int pInt, out object pvolatile);
        public delegate int dxShmUnmap(sqlite3_file File_ID, int deleteFlag);
        public delegate int dxSize(byte[] pArray);
        public delegate int dxSleep(sqlite3_vfs vfs, int microseconds);
        public delegate void dxStep(sqlite3_context ctx, int intValue, Mem[] value);
        public delegate int dxStress(object obj, PgHdr pPhHdr);
        public delegate int dxSync(sqlite3_file File_ID, int flags);
        public delegate void dxTrace(object pTraceArg, string msg);
        public delegate int dxTruncate(sqlite3_file File_ID, long size);
        public delegate int dxUnlock(sqlite3_file File_ID, int locktype);
        public delegate void dxUpdateCallback(object pUpdateArg, int b, string c, string d, long e);
        public delegate int dxWalCallback(object pWalArg, sqlite3 db, string zDb, int nEntry);
        public delegate int dxWrite(sqlite3_file File_ID, byte[] buffer, int amount, long offset);
        public delegate void dxalarmCallback(object pNotUsed, long iNotUsed, int size);

        /// <summary>
        /// The smdx delegates return new objects through out or ref and take argument lists as
        /// arrays. The dmx forms above take single values.
        /// </summary>
        public delegate int smdxBestIndex(sqlite3_vtab pVTab, ref sqlite3_index_info pIndex);
        public delegate int smdxClose(ref sqlite3_vtab_cursor pCursor);
        public delegate int smdxColumn(sqlite3_vtab_cursor pCursor, sqlite3_context p2, int p3);
        public delegate int smdxCreateConnect(sqlite3 db, object pAux, int argc, string[] constargv, out sqlite3_vtab ppVTab, out string pError);
        public delegate int smdxDestroy(ref object pVTab);
        public delegate int smdxDisconnect(ref object pVTab);
        public delegate int smdxEof(sqlite3_vtab_cursor pCursor);
        public delegate int smdxFilter(sqlite3_vtab_cursor pCursor, int idxNum, string idxStr, int argc, Mem[] argv);
        public delegate int smdxFindFunction(sqlite3_vtab pVtab, int nArg, string zName, ref dxFunc pxFunc, ref object ppArg);
        public delegate int smdxFunction(sqlite3_vtab pVTab);
        public delegate int smdxFunctionArg(sqlite3_vtab pVTab, int nArg);
        public delegate int smdxNext(sqlite3_vtab_cursor pCursor);
        public delegate int smdxOpen(sqlite3_vtab pVTab, out sqlite3_vtab_cursor ppCursor);
        public delegate int smdxRename(sqlite3_vtab pVtab, string zNew);
        public delegate int smdxRowid(sqlite3_vtab_cursor pCursor, out long pRowid);
        public delegate int smdxUpdate(sqlite3_vtab pVTab, int p1, Mem[] p2, out long p3);

        /// <summary>
        /// Two 32-bit halves of one 64-bit count: value = (high &lt;&lt; 32) | low. For example,
        /// high 1 and low 0 gives 4294967296.
        /// </summary>
        public struct FILETIME
        {
            public uint dwLowDateTime;
            public uint dwHighDateTime;
        }
    }
    /// <summary>
    /// Always returns false, so callers always take the non-medium-trust path.
    /// </summary>
    internal static class HelperMethods
    {
        /// <summary>
        /// Gets a flag indicating whether the application is running in
        /// Medium trusted mode.
        /// </summary>
        public static bool IsRunningMediumTrust()
        {
            return false;
        }
    }
}

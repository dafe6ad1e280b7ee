/*
 * Wraps System.IO access to one file at a time. Open picks binary or text, reading or writing,
 * from an AccessType, opens the stream and, for text, a reader or writer on it. Read, ReadLine and
 * Write then go through those objects, and Close disposes them and returns the object to the
 * closed state that IsOpen tests. The outcome of Open, Read, Write and Close goes into a static
 * result shared by every instance, and caught IO exceptions leave their stack trace in CSystem.
 */
using UnityEngine;

namespace Telvefen.Lib
{
  public class CFile
  {
    #region Define
    public enum AccessType
    {
      Invalid = -1,
      BinaryRead,
      BinaryWrite,

      TextRead,
      TextWrite,
      TextWriteAdd,

      Num,
    }
    public enum Result
    {
      Invalid = -1,
      Success = 0,
      FileNotFound,
      Failed,
      Exception,
      
      Num,
    }
    #endregion
    #region Params
    private AccessType m_AccessType = AccessType.Invalid;
    private long m_Size;
    private System.IO.FileStream   m_Stream;
    private System.IO.StreamReader m_StreamReader;
    private System.IO.StreamWriter m_StreamWriter;
    /// <summary>
    /// This field is static, so GetLastResult reports the most recent call on any CFile, not on one
    /// instance.
    /// </summary>
    private static Result m_LastResult = Result.Invalid;
    #endregion

    #region Functions
    public CFile(){}
    /// <summary>
    /// This overload always returns Invalid and changes no state.
    /// </summary>
    public Result Open(int type, int res_id) {
      return Result.Invalid;
    }
    
    public Result Open(AccessType type, string filename){
      // The result is preset to Success and only the read modes can change it. The write modes
      // create or append without a check, so an exception from File.Open is not caught here.
      m_LastResult = Result.Success;
      m_AccessType = type;
      switch(type){
        case AccessType.BinaryRead:{
            if(System.IO.File.Exists(filename)) {
              m_Stream = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
              // Only the read modes set m_Size from the file length.
              m_Size = m_Stream.Length;
            }else m_LastResult = Result.FileNotFound;
          }break;
        case AccessType.BinaryWrite:{
            // FileMode.Create truncates an existing file to zero length.
            m_Stream = System.IO.File.Open(filename, System.IO.FileMode.Create);
            m_Size = 0;
          }break;
        case AccessType.TextRead:{
            if(System.IO.File.Exists(filename)) {
              m_Stream        = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
              m_StreamReader  = new System.IO.StreamReader(m_Stream);
              m_Size = m_Stream.Length;
            }else m_LastResult = Result.FileNotFound;
          }break;
        case AccessType.TextWrite:{
            m_Stream       = System.IO.File.Open(filename, System.IO.FileMode.Create);
            m_StreamWriter = new System.IO.StreamWriter(m_Stream);
          }break;
        case AccessType.TextWriteAdd:{
            m_Stream       = System.IO.File.Open(filename, System.IO.FileMode.Append);
            m_StreamWriter = new System.IO.StreamWriter(m_Stream);
          }break;
      }
      // A failed open leaves the access type Invalid, so IsOpen is false and Close does nothing.
      if(m_LastResult != Result.Success) m_AccessType = AccessType.Invalid;
      return m_LastResult;
    }

    public void  Close(){
      // Closing an object that was never opened, or whose open failed, does nothing and leaves the
      // last result untouched.
      if(m_AccessType == AccessType.Invalid) return;
    
      // The reader and writer are disposed before the stream they wrap; disposing the writer also
      // flushes its buffered text to the file.
      if(m_StreamReader != null){ m_StreamReader.Dispose(); m_StreamReader = null; }
      if(m_StreamWriter != null){ m_StreamWriter.Dispose(); m_StreamWriter = null; }
      if(m_Stream       != null){ m_Stream.Dispose();       m_Stream       = null; }
      
      m_AccessType = AccessType.Invalid;
      m_Size = 0;
      m_LastResult = Result.Success;
    }

    public Result Read(ref byte[] dst, int offset, int size){
      // There is no exception handling here; a partial read counts as Failed even though rsize
      // bytes were stored.
      int rsize = m_Stream.Read(dst, offset, size);
      if(rsize == size) m_LastResult = Result.Success;
      else              m_LastResult = Result.Failed;

      return m_LastResult;
    }
    
    public Result Read(ref char[] dst){
      try
      {
        // Reads m_Size characters, the file length the read modes set. Byte length and character count
        // agree only for single byte text.
        int rsize = m_StreamReader.Read(dst, 0, (int)m_Size);
        if(rsize == m_Size) m_LastResult = Result.Success;
        else                m_LastResult = Result.Failed;
      }
      catch (System.IO.IOException e)
      {
        m_LastResult = Result.Exception;
        CSystem.GetInstance().SetExceptionText(e.StackTrace.ToString());
      }

      return m_LastResult;
    }

    public Result Read(ref char[] dst, int offset, int size){
      try
      {
        // Success needs exactly size characters; a shorter read at the end of the file returns
        // Failed.
        int rsize = m_StreamReader.Read(dst, offset, size);
        if(rsize == size) m_LastResult = Result.Success;
        else              m_LastResult = Result.Failed;
      }
      catch (System.IO.IOException e)
      {
        m_LastResult = Result.Exception;
        CSystem.GetInstance().SetExceptionText(e.StackTrace.ToString());
      }
      return m_LastResult;
    }

    /// <summary>
    /// Returns null at the end of the stream, as StreamReader.ReadLine does.
    /// </summary>
    public string ReadLine(){
      return m_StreamReader.ReadLine();
    }

    public Result Write(byte[] src, int offset, int size){
      m_LastResult = Result.Success;
      try
      {
        // offset is a position in the file measured from its start, not an index into src; the
        // bytes always come from src[0].
        m_Stream.Seek(offset, System.IO.SeekOrigin.Begin);
        m_Stream.Write(src, 0, size);
      }
      catch (System.IO.IOException e)
      {
        m_LastResult = Result.Exception;
        CSystem.GetInstance().SetExceptionText(e.StackTrace.ToString());
      }
      // After a successful write this returns Success.
      return m_LastResult;
    }

    public Result Write(char[] src){
      m_LastResult = Result.Success;
      try
      {
        // Text goes into the writer's buffer and reaches the file when the writer is flushed or
        // disposed by Close.
        m_StreamWriter.Write(src, 0, src.Length);
      }
      catch (System.IO.IOException e)
      {
        m_LastResult = Result.Exception;
        CSystem.GetInstance().SetExceptionText(e.StackTrace.ToString());
      }
      return m_LastResult;
    }
    
    public Result Write(string str){
      return Write(str.ToCharArray());
    }

    public bool IsOpen(){
      return m_AccessType != AccessType.Invalid;
    }
    /// <summary>
    /// The size is zero after Close; for text write modes it keeps whatever value was there before
    /// Open.
    /// </summary>
    public long GetSize(){
      return m_Size;
    }
    public static Result GetLastResult() {
      return m_LastResult;
    }
    #endregion
  }
}

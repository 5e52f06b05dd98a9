/*
 * Runs the tool in one of two modes. With command-line arguments, it builds a Main form that is
 * never shown, loads the file named by the first argument, and runs the output steps chosen by
 * switches; any exception is written to standard error and the process exits with 1. With no
 * arguments, it starts the interactive window.
 */
using System;
using System.Windows.Forms;

namespace Ape2CodeOptimizer
{
    static class Program
    {
        /// <summary>
        /// main
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length > 0)
            {
                Main frmApe2Code = null;
                string aebpath = "";

                try
                {
                    frmApe2Code = new Main();

                    // GetCommandLineArgs puts the executable path at index 0, so ArgPath[1] is the
                    // same value as args[0], the input file path.
                    var ArgPath = System.Environment.GetCommandLineArgs();

                    // /aeb /code /xlsx /trans /reuse /test
                    if (args.Length == 1)
                    {   //aeファイルのドラッグドロップだったら、すべて出力
                        // With only a file argument, data is generated and then _deleteCodes
                        // removes its code output for that file.
                        frmApe2Code.Ape2C_SetApeFile(ArgPath[1]);
                        frmApe2Code.Ape2C_MakeData(true);
                        frmApe2Code._deleteCodes(ArgPath[1]);
                    }
                    else
                    {
                        bool bAeb = false;
                        bool bCode = false;
                        bool bXlsx = false;
                        bool bTrans = false;
                        bool bReuse = false;
                        bool bTest = false;
                        frmApe2Code.Ape2C_SetApeFile(ArgPath[1]);   //aeファイルを指定

                        // ArgPath is one entry longer than args, so i runs up to args.Length
                        // inclusive without leaving its bounds. For example, args {file, /aeb,
                        // /xlsx} gives ArgPath length 4, and i = 2..3 reads /aeb and /xlsx.
                        // Unrecognised switches are ignored.
                        for (int i = 2; i <= args.Length; i++)      //コマンドラインのオプション解析
                        {
                            if (ArgPath[i] == "/aeb")
                            {
                                bAeb = true;
                            }
                            else if (ArgPath[i] == "/code")
                            {
                                bCode = true;
                            }
                            else if (ArgPath[i] == "/xlsx")
                            {
                                bXlsx = true;
                            }
                            else if (ArgPath[i] == "/trans")
                            {
                                bTrans = true;
                            }
                            else if (ArgPath[i] == "/reuse")
                            {
                                bReuse = true;
                            }
                            else if (ArgPath[i] == "/test")
                            {
                                bTest = true;
                            }
                        }
                        // A single generation pass produces both outputs. Whichever of /aeb or
                        // /code was not given has its output deleted afterwards, so /aeb alone
                        // keeps only the .aeb.
                        if (bAeb || bCode)                          //aeb/codeの処理
                        {
                            frmApe2Code.Ape2C_MakeData(true);
                            if (!bCode) { frmApe2Code._deleteCodes(ArgPath[1]); }
                            if (!bAeb) { frmApe2Code._deleteAeb(ArgPath[1]); }
                        }
                        if (bXlsx) { frmApe2Code.Ape2C_OrderList(); }   //xlsxの処理
                        if (bTrans)                                 //transの処理
                        {
                            // Without /reuse, the .aeb is rebuilt and its code output deleted.
                            // With /reuse, an .aeb already beside the input is used as it is.
                            if (!bReuse) //reuse指定によってaeb再生成をスキップします
                            {
                                frmApe2Code.Ape2C_MakeData(true);
                                frmApe2Code._deleteCodes(ArgPath[1]);
                            }

                            // The .aeb is expected next to the input with the same base name, so
                            // "d\name.ext" maps to "d\name.aeb". If that file does not exist,
                            // nothing is launched.
                            aebpath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ArgPath[1]), System.IO.Path.GetFileNameWithoutExtension(ArgPath[1]) + ".aeb");
                            if (System.IO.File.Exists(aebpath))
                            {
                                if (bTest)
                                {
                                    // The quotes inserted here combine with the outer quotes added
                                    // at launch, so the argument string becomes "d\name.aeb"
                                    // "input path": two quoted arguments.
                                    aebpath = aebpath + "\" \"" + ArgPath[1];
                                }

                                // Every running StradaEmb process is killed before a new one is
                                // started with the .aeb.
                                System.Diagnostics.Process[] ps = System.Diagnostics.Process.GetProcessesByName("StradaEmb");
                                foreach (System.Diagnostics.Process pr in ps)
                                {
                                    pr.Kill(); // 強制終了
                                }

                                System.Diagnostics.Process.Start(
                                             new System.Diagnostics.ProcessStartInfo()
                                             {
                                                 FileName = "StradaEmb.exe",
                                                 Arguments = "\"" + aebpath + "\"",
                                                 CreateNoWindow = true,
                                                 UseShellExecute = false
                                             }
                                         );
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    // Exit code 1 reports failure to the caller. The finally block still runs
                    // before the method returns.
                    return 1;
                }
                finally
                {
                    // The form is disposed on every path, including after an exception.
                    if (frmApe2Code != null)
                    {
                        frmApe2Code.Dispose();
                        frmApe2Code = null;
                    }
                }
            }
            else
            {
                // No arguments: the form runs under the normal message loop until it closes.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Main());
            }
            // Both the command-line path and the interactive path return 0 when no exception
            // reached the catch block.
            return 0;
        }
    }
}

/* Stand-in for the calling catalogue program's insert library (the main CADClick plugin), which
   ccPlugin_VISI loads and calls: the insert is done (InsertProgress.WaitDone). */
int ccPluginInsert(int cancelFlag)
{
    return 1;
}

// Stand-in for the torneTec visualization host: automation plumbing (STA marshalling,
// automation flag, font wrapper, color conversion, host automation interfaces).
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace torneTec.Common.Automation
{
    /// <summary>Marshals automation calls to the thread that created the object.</summary>
    public class STAInvoker
    {
        public delegate T STACallWrapper<T>();
        public delegate T STACallWrapper<T, TArg>(TArg arg);
        public delegate void STACallWrapperVoid();
        public delegate void STACallWrapperVoid<TArg>(TArg arg);

        private readonly Thread creatingThread = Thread.CurrentThread;
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public bool InvokeRequired
        {
            get { return Thread.CurrentThread != creatingThread && context != null; }
        }

        /// <summary>Runs the call on the creating thread; its exception reaches the caller unchanged.</summary>
        public T Call<T>(STACallWrapper<T> method)
        {
            T result = default(T);
            ExceptionDispatchInfo error = null;
            context.Send(state =>
            {
                try
                {
                    result = method();
                }
                catch (Exception exception)
                {
                    error = ExceptionDispatchInfo.Capture(exception);
                }
            }, null);
            if (error != null)
                error.Throw();
            return result;
        }

        public T Call<T, TArg>(STACallWrapper<T, TArg> method, TArg arg)
        {
            return Call(() => method(arg));
        }

        public void Call(STACallWrapperVoid method)
        {
            Call(() =>
            {
                method();
                return true;
            });
        }

        public void Call<TArg>(STACallWrapperVoid<TArg> method, TArg arg)
        {
            Call(() => method(arg));
        }
    }

    /// <summary>Marks the current thread as running an automation call while in scope.</summary>
    public sealed class AutomationFlag : IDisposable
    {
        [ThreadStatic]
        private static int depth;

        private readonly bool set;

        public AutomationFlag(bool set)
        {
            this.set = set;
            if (set)
                depth++;
        }

        public static bool IsSet
        {
            get { return depth > 0; }
        }

        public void Dispose()
        {
            if (set)
                depth--;
        }
    }

    public interface IFontWrapper { }

    public interface IRectangle { }

    /// <summary>Converts between colors and OLE colors (0x00BBGGRR).</summary>
    public static class ConversionHelper
    {
        public static int ConvertColorToOBGR(Color color)
        {
            return ColorTranslator.ToOle(color);
        }

        public static Color ConvertOBGRToColor(int color)
        {
            return ColorTranslator.FromOle(color);
        }
    }
}

namespace torneTec.Common.Automation.Enums
{
    public enum AlignmentConstants { Left, Center, Right }

    public enum SelectionBorderStyle { None, Dotted, Solid }

    public enum WriteMode { Immediate, Deferred }
}

namespace torneTec.Common.Types.Automation.Events
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CLRAutomationEventInterfaceAttribute : Attribute
    {
        public CLRAutomationEventInterfaceAttribute(Type eventInterface)
        {
            EventInterface = eventInterface;
        }

        public Type EventInterface { get; private set; }
    }
}

namespace torneTec.Visualization.Automation
{
    public interface IViOpElt { }
    public interface IViMinMaxValue { }
    public interface IViBackgroundTransparent { }
    public interface IViBorder { }
    public interface IViCaptions { }
    public interface IViCustomValueConversion { }
    public interface IViDisplaySettings { }
    public interface IViAdditionalWriteVariables { }
    public interface IViValueAdjustment { }
}

namespace torneTec.Visualization.Automation.Internal
{
    using torneTec.Common.Automation;
    using torneTec.Common.Automation.Enums;

    public interface IInstrumentCoreInternal
    {
        string Name { get; set; }
        string TypeName { get; }
        IRectangle Position { get; }
        int UniqueID { get; }
        object Parent { get; }
        SelectionBorderStyle SelectionBorderStyle { get; set; }
        bool Selected { get; }
        bool IsMainItem { get; set; }
        bool Active { get; set; }
        void Delete();
        void Deselect();
        void Select();
        void SelectMulti();
    }

    public interface ISupportsMinMaxValueInternal { IViMinMaxValue MinMaxValue { get; } }
    public interface ISupportsBackgroundTransparentInternal { IViBackgroundTransparent Background { get; } }
    public interface ISupportsBorderInternal { IViBorder Border { get; } }
    public interface ISupportsCaptionsInternal { IViCaptions Captions { get; } }
    public interface ISupportsOpEltsInternal { IViOpElt OperatingElement { get; } }
    public interface ISupportsCustomFontInternal { bool UseCustomFonts { get; set; } }
    public interface ISupportsCustomColorInternal { bool UseCustomColors { get; set; } }
    public interface ISupportsDisplaySettingsInternal { IViDisplaySettings DisplaySettings { get; } }
    public interface ISupportsAdditionalWriteVariablesInternal { IViAdditionalWriteVariables AdditionalWriteVariables { get; } }
    public interface ISupportsValueAdjustmentInternal { IViValueAdjustment ValueAdjustment { get; } }
    public interface ISupportsValueAsDoubleInternal { double Value { get; set; } }
    public interface ISupportsWriteModeInternal { WriteMode WriteMode { get; set; } }

    public interface ISupportsMainVariableInternal
    {
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
    }

    public interface IZOrderInternal
    {
        void MoveDown();
        void MoveUp();
        void MoveToTop();
        void MoveToBottom();
    }
}

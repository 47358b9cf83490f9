/*
 * Shows an array of Transponder records in an editable DataGridView, with a strip above it holding
 * a voltage checkbox, a tune-universal checkbox and a threshold selector. setDataSource binds the
 * array and a GenericProperties object, sets the controls from them, then works out which columns
 * are visible. Grid events keep the voltage checkbox's three-state summary in step with the rows.
 * They also hide the LNB type, satellite and userband columns when these do not apply. Checkbox
 * and threshold changes are written back into the rows or GenericProperties and raise
 * GlobalTpParamEvent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace GarteRex
{
	public class TranspondersGrid : System.Windows.Forms.Panel
	{
		public delegate void ChannelCmdEventHandler(ChannelCmd cmd, int outputIdx);
		
		public delegate void GlobalTpParamEventHandler();
		
		public event ChannelCmdEventHandler ChannelCmdEvent;
		
		public event GlobalTpParamEventHandler GlobalTpParamEvent;
		
		/// <summary>
		/// Column positions follow the AddRange order in InitializeComponent, not the field order:
		/// voltage is sixth from zero and userband ninth. Reordering the columns there breaks these
		/// constants.
		/// </summary>
		protected static int VOLTAGE_INDEX = 6;
		
		protected static int USERBAND_INDEX = 9;
		
		protected int m_outputIdx = 0;
		
		protected Transponder[] m_dataSource;
		
		protected GenericProperties m_genProperties;
		
		public DataGridView grid;
		
		public DataGridViewTextBoxColumn NickName;
		
		public DataGridViewTextBoxColumn frequency;
		
		public DataGridViewTextBoxColumn transponder;
		
		public DataGridViewComboBoxColumn polarization;
		
		public DataGridViewTextBoxColumn symbolRate;
		
		public DataGridViewComboBoxColumn standard;
		
		public DataGridViewCheckBoxColumn voltage;
		
		public DataGridViewComboBoxColumn diseqType;
		
		public DataGridViewComboBoxColumn satPos;
		
		public DataGridViewTextBoxColumn userband;
		
		public DataGridViewTextBoxColumn minMER;
		
		public DataGridViewTextBoxColumn minLevel;
		
		public BindingSource bindingSource;
		
		public Panel gridButtonPanel;
		
		public CheckBox voltageCheckbox;
		
		public CheckBox tuneUniversalCheckbox;
		
		public ToolTip voltageToolTip;

		private Panel gridViewPanel;
		
		private ComboBox thresholdComboBox;
		
		private Label thresholdLabel;
		
		private IContainer components;

		protected void raise_ChannelCmdEvent(ChannelCmd cmd, int outputIdx)
		{
			ChannelCmdEventHandler handler = this.ChannelCmdEvent;
			if (handler != null)
			{
				handler(cmd, outputIdx);
			}
		}

		protected void raise_GlobalTpParamEvent()
		{
			GlobalTpParamEventHandler handler = this.GlobalTpParamEvent;
			if (handler != null)
			{
				handler();
			}
		}

		/// <summary>
		/// If any step throws, the finally block disposes the half-built panel before the exception
		/// leaves the constructor.
		/// </summary>
		public TranspondersGrid()
		{
			bool constructed = false;

			try
			{
				this.InitializeComponent();
				this.minLevel.HeaderText = "min Level [dBµV]";
				// Moving from no selection to index 0 fires onThresholdChanged while
				// m_genProperties is still null, which that handler allows for.
				this.thresholdComboBox.SelectedIndex = 0;
				base.Dock = DockStyle.Fill;
				this.grid.Dock = DockStyle.Fill;
				
				this.DoubleBuffered = true;
				// DataGridView.DoubleBuffered is protected, so it is set through reflection; if
				// the property is not found the grid is left as it is.
				PropertyInfo property = this.grid.GetType().GetProperty("DoubleBuffered", (BindingFlags.NonPublic | BindingFlags.Instance));
				if (property != null)
				{
					property.SetValue(this.grid, true, null);
				}
				 
				// Each combo column lists its enum's values and declares that enum type, so a
				// cell's value matches the enum-typed property it is bound to.
				this.polarization.ValueType = typeof(POLARIZATION);
				this.polarization.DataSource = Enum.GetValues(typeof(POLARIZATION));
				this.standard.ValueType = typeof(DVB_STD);
				this.standard.DataSource = Enum.GetValues(typeof(DVB_STD));
				this.diseqType.ValueType = typeof(DsqType);
				this.diseqType.DataSource = Enum.GetValues(typeof(DsqType));
				this.satPos.ValueType = typeof(SAT_POS);
				this.satPos.DataSource = Enum.GetValues(typeof(SAT_POS));
				this.PostInit();
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		public void setDataSource(Transponder[] dataSource, GenericProperties genProp)
		{
			// Both fields must be set before the checkbox changes below, because those changes
			// fire handlers that read the array and write into the properties.
			this.m_dataSource = dataSource;
			this.m_genProperties = genProp;
			// A stored 1 selects SNR and 2 selects LKM; any other value selects MER. When the
			// index actually changes, onThresholdChanged writes it back and raises
			// GlobalTpParamEvent.
			int th_cmp_param = (int)genProp.th_cmp_param;
			if (th_cmp_param != 1)
			{
				if (th_cmp_param != 2)
				{
					this.thresholdComboBox.SelectedIndex = 0;
				}
				else
				{
					this.thresholdComboBox.SelectedIndex = 2;
				}
			}
			else
			{
				this.thresholdComboBox.SelectedIndex = 1;
			}
			this.grid.SuspendLayout();
			this.grid.DataSource = this.m_dataSource;
			
			bool voltageOn = this.CheckTpsVoltage();
			this.tuneUniversalCheckbox.Checked = this.m_genProperties.tp_freq_tune;
			bool showDsq = voltageOn && !this.m_genProperties.tp_freq_tune;
			this.diseqType.Visible = showDsq;
			this.satPos.Visible = showDsq;
			// A null argument skips the column filter and recomputes userband visibility over all
			// rows, with no cell to invalidate.
			this.onCellValueChanged(null, null);
			this.grid.ResumeLayout();
		}

		/// <summary>
		/// When disposing, the components container (binding source, tooltip) is released first,
		/// and the base panel is disposed even if that throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeComponents();
				}
				finally
				{
					base.Dispose(true);
				}
				return;
			}
			base.Dispose(false);
			
		}
		
		private void DisposeComponents()
		{
			if (this.components != null)
			{
				components.Dispose();
			}
		}

		/// <summary>
		/// Runs after InitializeComponent, because it configures and hooks columns that the
		/// designer code creates.
		/// </summary>
		protected void PostInit()
		{
			DataGridViewComboBoxColumn[] comboColumns = new DataGridViewComboBoxColumn[]
			{
				this.standard,
				this.polarization,
				this.diseqType,
				this.satPos
			};
			foreach (DataGridViewComboBoxColumn column in comboColumns)
			{
				column.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			}
			this.userband.MaxInputLength = 2;
			this.grid.CurrentCellDirtyStateChanged += new EventHandler(this.onCurrentCellDirtyStateChanged);
			this.grid.DataError += new DataGridViewDataErrorEventHandler(this.onDataError);
			this.grid.CellValueChanged += new DataGridViewCellEventHandler(this.onCellValueChanged);
			this.grid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.onCellBeginEdit);
			this.grid.CellFormatting += new DataGridViewCellFormattingEventHandler(this.onCellFormatting);
		}

		/// <summary>
		/// Returns true if any counted row has voltage on. Otherwise the checkbox is set to
		/// Unchecked if no row has voltage, to Indeterminate if some do, and to Checked if all do.
		/// For example, 2 of 3 counted rows leads to Indeterminate. If no row has RealFrequency
		/// above zero, the box is unchecked.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool CheckTpsVoltage()
		{
			// Only rows with RealFrequency above zero are counted.
			int voltageCount = 0;
			int usedCount = 0;
			foreach (Transponder tp in this.m_dataSource)
			{
				if (tp.RealFrequency > 0)
				{
					if (tp.voltage)
					{
						voltageCount++;
					}
					usedCount++;
				}
			}
			bool result = voltageCount > 0;
			if (voltageCount == 0)
			{
				this.voltageCheckbox.Checked = false;
			}
			else if (voltageCount < usedCount)
			{
				this.voltageCheckbox.CheckState = CheckState.Indeterminate;
			}
			else if (voltageCount == usedCount)
			{
				this.voltageCheckbox.Checked = true;
				this.voltageCheckbox.CheckState = CheckState.Checked;
			}
			return result;
		}

		/// <summary>
		/// AutoGenerateColumns is off, so only the listed columns appear, and their order fixes the
		/// indexes used by VOLTAGE_INDEX and USERBAND_INDEX.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grid = new System.Windows.Forms.DataGridView();
			this.NickName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.frequency = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.transponder = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.polarization = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.symbolRate = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.standard = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.voltage = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.diseqType = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.satPos = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.userband = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.minMER = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.minLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.gridButtonPanel = new System.Windows.Forms.Panel();
			this.voltageCheckbox = new System.Windows.Forms.CheckBox();
			this.tuneUniversalCheckbox = new System.Windows.Forms.CheckBox();
			this.thresholdComboBox = new System.Windows.Forms.ComboBox();
			this.thresholdLabel = new System.Windows.Forms.Label();
			this.voltageToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.gridViewPanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.gridButtonPanel.SuspendLayout();
			this.gridViewPanel.SuspendLayout();
			this.SuspendLayout();
			this.grid.AllowUserToResizeColumns = true;
			this.grid.AllowUserToResizeRows = false;
			this.grid.AutoGenerateColumns = false;
			this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]
			{
				this.NickName,
				this.transponder,
				this.frequency,
				this.polarization,
				this.symbolRate,
				this.standard,
				this.voltage,
				this.diseqType,
				this.satPos,
				this.userband,
				this.minMER,
				this.minLevel
			});
			this.grid.DataSource = this.bindingSource;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.MultiSelect = false;
			this.grid.Name = "grid";
			this.grid.RowHeadersVisible = false;
			this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this.grid.Size = new System.Drawing.Size(1616, 778);
			this.grid.TabIndex = 1;
			this.grid.MouseEnter += new System.EventHandler(this.onMouseEnter);
			this.NickName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.NickName.DataPropertyName = "NickName";
			this.NickName.HeaderText = "Name";
			this.NickName.Name = "NickName";
			this.NickName.Width = 58;
			this.NickName.MaxInputLength = 4;
			this.standard.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.standard.DataPropertyName = "Standard";
			this.standard.HeaderText = "Standard";
			this.standard.Name = "standard";
			this.standard.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.standard.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.voltage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.voltage.DataPropertyName = "voltage";
			this.voltage.HeaderText = "LNB voltage";
			this.voltage.Name = "voltage";
			this.voltage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.voltage.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.voltage.Width = 30;
			this.satPos.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.satPos.DataPropertyName = "SatPos";
			this.satPos.HeaderText = "Satellite";
			this.satPos.Name = "satPos";
			this.satPos.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.satPos.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.diseqType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.diseqType.DataPropertyName = "DiseqType";
			this.diseqType.HeaderText = "LNB Type";
			this.diseqType.Name = "DiseqType";
			this.diseqType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.diseqType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.diseqType.Width = 100;
			this.frequency.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.frequency.DataPropertyName = "Frequency";
			this.frequency.HeaderText = "L-Band/UB\n frequency";
			this.frequency.Name = "frequency";
			this.frequency.Width = 64;
			this.transponder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.transponder.DataPropertyName = "RealFrequency";
			this.transponder.HeaderText = "Transponder\n frequency";
			this.transponder.Name = "transponder";
			this.polarization.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.polarization.DataPropertyName = "Polarization";
			this.polarization.HeaderText = "Polarization";
			this.polarization.Name = "polarization";
			this.polarization.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.polarization.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
			this.polarization.Width = 100;
			this.symbolRate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.symbolRate.DataPropertyName = "SymbolRate";
			this.symbolRate.HeaderText = "SymbolRate";
			this.symbolRate.Name = "symbolRate";
			this.userband.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.userband.DataPropertyName = "UB";
			this.userband.HeaderText = "Userband";
			this.userband.Name = "userband";
			this.minMER.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.minMER.DataPropertyName = "MinMER";
			this.minMER.HeaderText = "min MER [dB]";
			this.minMER.Name = "minMER";
			this.minLevel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.minLevel.DataPropertyName = "MinLevel";
			this.minLevel.Name = "minLevel";
			this.bindingSource.AllowNew = true;
			this.gridButtonPanel.Controls.Add(this.voltageCheckbox);
			this.gridButtonPanel.Controls.Add(this.tuneUniversalCheckbox);
			this.gridButtonPanel.Controls.Add(this.thresholdComboBox);
			this.gridButtonPanel.Controls.Add(this.thresholdLabel);
			this.gridButtonPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.gridButtonPanel.Location = new System.Drawing.Point(0, 0);
			this.gridButtonPanel.Margin = new System.Windows.Forms.Padding(0);
			this.gridButtonPanel.Name = "gridButtonPanel";
			this.gridButtonPanel.Size = new System.Drawing.Size(1616, 22);
			this.gridButtonPanel.TabIndex = 2;
			this.voltageCheckbox.Location = new System.Drawing.Point(50, 0);
			this.voltageCheckbox.Margin = new System.Windows.Forms.Padding(0);
			this.voltageCheckbox.Name = "voltageButton";
			this.voltageCheckbox.Size = new System.Drawing.Size(200, 20);
			this.voltageCheckbox.TabIndex = 0;
			this.voltageCheckbox.Text = "Supply voltage to the ODU";
			this.voltageCheckbox.UseVisualStyleBackColor = true;
			this.voltageCheckbox.CheckedChanged += new System.EventHandler(this.onVoltageCheckedChanged);
			this.voltageToolTip.SetToolTip(this.voltageCheckbox, "Supply voltage over the coaxial cable (13V or 18V), and eventually 22kHz modulated commands.\nNote this voltage function is optional, please ensure your model is equipped with voltage feature, and that the power supply is 12V- 2.5A minimum");
			this.tuneUniversalCheckbox.Location = new System.Drawing.Point(250, 0);
			this.tuneUniversalCheckbox.Margin = new System.Windows.Forms.Padding(0);
			this.tuneUniversalCheckbox.Name = "tuneUniversalCheckBox";
			this.tuneUniversalCheckbox.Size = new System.Drawing.Size(160, 20);
			this.tuneUniversalCheckbox.TabIndex = 0;
			this.tuneUniversalCheckbox.Text = "Tune universal";
			this.tuneUniversalCheckbox.UseVisualStyleBackColor = true;
			this.tuneUniversalCheckbox.CheckedChanged += new System.EventHandler(this.onTuneUniversalCheckedChanged);
			this.thresholdComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.thresholdComboBox.Items.AddRange(new object[]
			{
				"MER",
				"SNR",
				"LKM"
			});
			this.thresholdComboBox.Location = new System.Drawing.Point(505, 0);
			this.thresholdComboBox.Name = "thresholdComboBox";
			this.thresholdComboBox.Size = new System.Drawing.Size(80, 21);
			this.thresholdComboBox.TabIndex = 1;
			this.thresholdComboBox.SelectedIndexChanged += new System.EventHandler(this.onThresholdChanged);
			this.thresholdLabel.AutoSize = true;
			this.thresholdLabel.Location = new System.Drawing.Point(445, 2);
			this.thresholdLabel.Name = "thresholdLabel";
			this.thresholdLabel.Size = new System.Drawing.Size(57, 13);
			this.thresholdLabel.TabIndex = 2;
			this.thresholdLabel.Text = "Threshold:";
			this.gridViewPanel.Controls.Add(this.grid);
			this.gridViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridViewPanel.Location = new System.Drawing.Point(0, 26);
			this.gridViewPanel.Name = "gridViewPanel";
			this.gridViewPanel.Size = new System.Drawing.Size(1200, 600);
			this.gridViewPanel.TabIndex = 3;
			this.Controls.Add(this.gridViewPanel);
			this.Controls.Add(this.gridButtonPanel);
			this.Name = "TranspondersGrid";
			this.Size = new System.Drawing.Size(1200, 600);
			this.MouseEnter += new System.EventHandler(this.onMouseEnter);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.gridButtonPanel.ResumeLayout(false);
			this.gridViewPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Combo and checkbox cells are committed as soon as they turn dirty, so CellValueChanged
		/// fires right away instead of when the cell loses focus.
		/// </summary>
		private void onCurrentCellDirtyStateChanged(object sender, System.EventArgs e)
		{
			DataGridViewCell currentCell = this.grid.CurrentCell;
			if (currentCell != null && this.grid.IsCurrentCellDirty && (currentCell.GetType() == typeof(DataGridViewComboBoxCell) || currentCell.GetType() == typeof(DataGridViewCheckBoxCell)))
			{
				this.grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		private void onDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Handling DataError stops the grid's default error dialog; the failing cell is only
			// logged to the console.
			Console.WriteLine("{0}: column({1}) row({2})", this.grid.Name, e.ColumnIndex, e.RowIndex);
		}

		private void onCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			bool showUserband = false;
			if (e != null)
			{
				// The voltage column and the LNB type column (7 in the AddRange order) are the
				// only two that can change whether the userband column should show.
				if (e.ColumnIndex == TranspondersGrid.VOLTAGE_INDEX)
				{
					this.CheckTpsVoltage();
				}
				else if (e.ColumnIndex != 7)
				{
					return;
				}
			}
			// An Indeterminate checkbox still reports Checked as true, so mixed voltage rows still
			// allow the userband column.
			if (this.voltageCheckbox.Checked && !this.tuneUniversalCheckbox.Checked)
			{
				foreach (Transponder tp in this.m_dataSource)
				{
					// A Unicable type is what makes userband apply; one such transponder is
					// enough to show the column for the whole grid.
					if (tp.DiseqType >= DsqType.Unicable_I)
					{
						showUserband = true;
						break;
					}
				}
			}
			this.userband.Visible = showUserband;
			// Redrawing the edited row's userband cell makes onCellFormatting run again, so the
			// cell blanks or shows its value to match the new LNB type.
			if (e != null && this.userband.Visible)
			{
				this.grid.InvalidateCell(TranspondersGrid.USERBAND_INDEX, e.RowIndex);
			}
		}

		private void onCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			if (e.ColumnIndex == TranspondersGrid.USERBAND_INDEX)
			{
				// Rows past the end of the array, such as an appended new row, are left alone.
				if (e.RowIndex < this.m_dataSource.Length && this.m_dataSource[e.RowIndex].DiseqType < DsqType.Unicable_I)
				{
					// Rows with no Unicable type cannot edit userband, matching the blank
					// shown by onCellFormatting.
					e.Cancel = true;
					return;
				}
			}
		}

		private void onCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.ColumnIndex == TranspondersGrid.USERBAND_INDEX)
			{
				if (e.RowIndex < this.m_dataSource.Length && this.m_dataSource[e.RowIndex].DiseqType < DsqType.Unicable_I)
				{
					// Non-Unicable rows show an empty userband cell while their stored value is
					// kept.
					e.Value = null;
				}
			}
		}

		private void onVoltageCheckedChanged(object sender, System.EventArgs e)
		{
			Console.WriteLine("onVoltageCheckedChanged");
			// An Indeterminate box leaves rows as they are. Otherwise its state is copied into
			// every row with RealFrequency above zero whose voltage differs, and only those cells
			// are redrawn.
			if (this.voltageCheckbox.CheckState != CheckState.Indeterminate)
			{
				for (int i = 0; i < this.m_dataSource.Length; i++)
				{
					if (this.m_dataSource[i].RealFrequency > 0 && this.m_dataSource[i].voltage != this.voltageCheckbox.Checked)
					{
						this.m_dataSource[i].voltage = this.voltageCheckbox.Checked;
						this.grid.InvalidateCell(TranspondersGrid.VOLTAGE_INDEX, i);
					}
				}
			}
			bool showDsq = this.voltageCheckbox.Checked && !this.tuneUniversalCheckbox.Checked;
			// The L-Band/UB frequency column is hidden while tuning universal; the LNB type and
			// satellite columns need voltage on and universal tuning off.
			this.frequency.Visible = !this.tuneUniversalCheckbox.Checked;
			this.diseqType.Visible = showDsq;
			this.satPos.Visible = showDsq;
			this.onCellValueChanged(null, null);
			this.raise_GlobalTpParamEvent();
		}

		private void onTuneUniversalCheckedChanged(object sender, System.EventArgs e)
		{
			// The flag is stored first, so the shared voltage handler below works out visibility
			// from the new setting.
			this.m_genProperties.tp_freq_tune = this.tuneUniversalCheckbox.Checked;
			this.onVoltageCheckedChanged(sender, e);
		}
		
		private void onThresholdChanged(object sender, System.EventArgs e)
		{
			int selectedIndex = this.thresholdComboBox.SelectedIndex;
			
			if (m_genProperties != null)
			{
				// Index 0 is MER, 1 is SNR and 2 is LKM; the index is stored as the byte
				// th_cmp_param, which setDataSource reads back.
				this.m_genProperties.th_cmp_param = (byte)selectedIndex;
			}

			switch (selectedIndex)
			{
				case 1:
					this.minMER.HeaderText = "min SNR [dB]";
					break;

				case 2:
					this.minMER.HeaderText = "min LKM [dB]";
					break;

				default:
					this.minMER.HeaderText = "min MER [dB]";
					break;
			}
			this.raise_GlobalTpParamEvent();
		}

		private void onMouseEnter(object sender, System.EventArgs e)
		{
			// The grid takes focus as soon as the pointer enters, so it gets input without a click
			// first.
			this.grid.Focus();
		}
	}
}
